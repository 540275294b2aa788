/// <summary>
/// A one-member sound list, from which Content.Build makes one clip named LIGHTNING.
/// </summary>
public enum SoundsEnum2
{
	LIGHTNING
}
