/// <summary>
/// Four input action states, with NONE at value zero as the default.
/// </summary>
public enum GreenAction
{
	NONE,
	DOWN,
	PRESS,
	UP
}
