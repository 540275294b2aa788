/*
 * Turns keyboard keys, gamepad buttons and the gamepad's horizontal axes into four per-frame
 * action states (left, right, jump, attack), kept in static fields that any code can read.
 * UpdateInput sets each action from Unity's key-down, held and key-up queries. UpdateGamepad then
 * drives left and right from the axes with its own step-by-step state machine. Each action also
 * records which input type last claimed it, and the keyboard path clears only actions it owns, so
 * gamepad or touch values survive a frame with no key activity.
 */
using UnityEngine;



public class GreenInput: MonoBehaviour
{
	public enum INPUT_TYPE{KEYBOARD, GAMEPAD, TOUCHPAD};

	/// <summary>
	/// Set true by any keyboard jump or attack press and by any axis push past the dead zone;
	/// nothing here sets it back to false.
	/// </summary>
	public static bool gamepadOverride;
	public static bool gamepadEnabled = true;

	/// <summary>
	/// The type fields start as TOUCHPAD, so until a key or axis claims an action, UpdateInput's
	/// final branches leave that action alone.
	/// </summary>
	public static INPUT_TYPE currentRightType = INPUT_TYPE.TOUCHPAD;
	public static INPUT_TYPE currentLeftType = INPUT_TYPE.TOUCHPAD;
	public static INPUT_TYPE currentJumpType = INPUT_TYPE.TOUCHPAD;
	public static INPUT_TYPE currentAttackType = INPUT_TYPE.TOUCHPAD;

	public static GreenAction leftAction = GreenAction.NONE;
	public static GreenAction rightAction = GreenAction.NONE;
	public static GreenAction jumpAction = GreenAction.NONE;
	public static GreenAction attackAction = GreenAction.NONE;

	public static KeyCode menuCode = KeyCode.JoystickButton11;
	public static KeyCode startCode = KeyCode.JoystickButton10;

	public static KeyCode    leftCode = KeyCode.JoystickButton7;
	public static KeyCode   rightCode = KeyCode.JoystickButton8;
	public static KeyCode leftKeyAlt = KeyCode.LeftArrow;
	public static KeyCode rightKeyAlt = KeyCode.RightArrow;
	/// <summary>
	/// Axis names read in UpdateGamepad; either axis past 0.3 in either direction counts as a push.
	/// </summary>
	public static string horizontal1 = "Horizontal";
	public static string horizontal2 = "DPadH1";

	public static KeyCode jumpCode = KeyCode.JoystickButton0;
	public static KeyCode attackCode = KeyCode.JoystickButton2;
	public static KeyCode attackCode2 = KeyCode.JoystickButton1;

	private static GreenInput instance;
	/// <summary>
	/// Returns null until Start has run on a GreenInput component.
	/// </summary>
	public static GreenInput Get(){return instance;}
	
	private void Start()
	{
		instance = this;
	}

	/// <summary>
	/// Each block tests down, then held, then released, so an action is DOWN in the frame its key
	/// goes down and PRESS on later frames while the key stays down.
	/// </summary>
	public void UpdateInput()
	{
		//MOVE LEFT
		if (UnityEngine.Input.GetKeyDown(KeyCode.LeftArrow) || UnityEngine.Input.GetKeyDown(leftCode) || UnityEngine.Input.GetKeyDown(leftKeyAlt))
		{
			leftAction = GreenAction.DOWN;
			// Only the down branch claims the action for KEYBOARD; the held and released branches
			// change the value but not the type.
			currentLeftType = INPUT_TYPE.KEYBOARD;
		}
		else if (UnityEngine.Input.GetKey(KeyCode.LeftArrow) || UnityEngine.Input.GetKey(leftCode)  || UnityEngine.Input.GetKey(leftKeyAlt))
		{
			leftAction = GreenAction.PRESS;
		}
		else if (UnityEngine.Input.GetKeyUp(KeyCode.LeftArrow) || UnityEngine.Input.GetKeyUp(leftCode) || UnityEngine.Input.GetKeyUp(leftKeyAlt))
		{
			leftAction = GreenAction.UP;
		}
		else if (currentLeftType == INPUT_TYPE.KEYBOARD)
		{
			leftAction = GreenAction.NONE;
		}
		
		//MOVE RIGHT
		if (UnityEngine.Input.GetKeyDown(KeyCode.RightArrow) || UnityEngine.Input.GetKeyDown(rightCode) || UnityEngine.Input.GetKeyDown(rightKeyAlt))
		{
			rightAction = GreenAction.DOWN;
			currentRightType = INPUT_TYPE.KEYBOARD;
		}
		else if (UnityEngine.Input.GetKey(KeyCode.RightArrow)  || UnityEngine.Input.GetKey(rightCode) || UnityEngine.Input.GetKey(rightKeyAlt))
		{
			rightAction = GreenAction.PRESS;
		}
		else if (UnityEngine.Input.GetKeyUp(KeyCode.RightArrow) || UnityEngine.Input.GetKeyUp(rightCode) || UnityEngine.Input.GetKeyUp(rightKeyAlt))
		{
			rightAction = GreenAction.UP;
		}
		else if (currentRightType == INPUT_TYPE.KEYBOARD)
		{
			rightAction = GreenAction.NONE;
		}

		//JUMP
		if (UnityEngine.Input.GetKeyDown(KeyCode.Space))
		{
			gamepadOverride = true;
			jumpAction = GreenAction.DOWN;
			currentJumpType = INPUT_TYPE.KEYBOARD;
		}
		else if (UnityEngine.Input.GetKeyDown(jumpCode))
		{
			gamepadOverride = true;
			jumpAction = GreenAction.DOWN;
			currentJumpType = INPUT_TYPE.KEYBOARD;
		}
		else if(UnityEngine.Input.GetKey(KeyCode.Space)  || UnityEngine.Input.GetKey(jumpCode))
		{
			jumpAction = GreenAction.PRESS;
		}
		else if(UnityEngine.Input.GetKeyUp(KeyCode.Space) || UnityEngine.Input.GetKeyUp(jumpCode))
		{
			jumpAction = GreenAction.UP;
		}
		else if (currentJumpType == INPUT_TYPE.KEYBOARD)
		{
			jumpAction = GreenAction.NONE;
		}

		//ATTACK
		if (UnityEngine.Input.GetKeyDown(KeyCode.LeftControl))
		{
			gamepadOverride = true;
			attackAction = GreenAction.DOWN;
			currentAttackType = INPUT_TYPE.KEYBOARD;
		}
		else if (UnityEngine.Input.GetKeyDown(attackCode) || UnityEngine.Input.GetKeyDown(attackCode2))
		{
			gamepadOverride = true;
			attackAction = GreenAction.DOWN;
			currentAttackType = INPUT_TYPE.KEYBOARD;
		}
		else if (UnityEngine.Input.GetKey(KeyCode.LeftControl) || UnityEngine.Input.GetKey(attackCode) || UnityEngine.Input.GetKey(attackCode2))
		{
			attackAction = GreenAction.PRESS;
		}
		else if(UnityEngine.Input.GetKeyUp(KeyCode.LeftControl) || UnityEngine.Input.GetKeyUp(attackCode) || UnityEngine.Input.GetKeyUp(attackCode2))
		{
			attackAction = GreenAction.UP;
		}
		else if (currentAttackType == INPUT_TYPE.KEYBOARD)
		{
			attackAction = GreenAction.NONE;
		}
	}

	/// <summary>
	/// Each call advances left and right one step from the value the previous call left, so it must
	/// run once per frame for DOWN to last one frame. Example: axis at 0.5 for three frames gives
	/// DOWN, PRESS, PRESS; back at 0 it gives UP, then NONE.
	/// </summary>
	public void UpdateGamepad()
	{
		// While gamepadEnabled is false the axes are ignored and the actions keep whatever
		// UpdateInput set.
		if(gamepadEnabled)
		{
			if(UnityEngine.Input.GetAxis(horizontal1) > 0.3f || UnityEngine.Input.GetAxis(horizontal2) > 0.3f)
			{
				currentRightType = INPUT_TYPE.GAMEPAD;
				gamepadOverride = true;
				if(rightAction == GreenAction.NONE || rightAction == GreenAction.UP)
				{
					rightAction = GreenAction.DOWN;
				}
				else if(rightAction == GreenAction.DOWN)
				{
					rightAction = GreenAction.PRESS;
				}
			}
			else
			{
				// Release steps run only when the gamepad owns the action, so a centred stick does
				// not clear a held keyboard key.
				if(currentRightType == INPUT_TYPE.GAMEPAD) // released
				{
					if(rightAction == GreenAction.PRESS || rightAction == GreenAction.DOWN)
					{
						rightAction = GreenAction.UP;
					}
					else if(rightAction == GreenAction.UP)
					{
						rightAction = GreenAction.NONE;
					}
				}
			}

			if(UnityEngine.Input.GetAxis(horizontal1) < -0.3f || UnityEngine.Input.GetAxis(horizontal2) < -0.3f)
			{
				currentLeftType = INPUT_TYPE.GAMEPAD;
				gamepadOverride = true;
				if(leftAction == GreenAction.NONE || leftAction == GreenAction.UP)
				{
					leftAction = GreenAction.DOWN;
				}
				else if(leftAction == GreenAction.DOWN)
				{
					leftAction = GreenAction.PRESS;
				}
			}
			else
			{
				if(currentLeftType == INPUT_TYPE.GAMEPAD) // released
				{
					if(leftAction == GreenAction.PRESS || leftAction == GreenAction.DOWN)
					{
						leftAction = GreenAction.UP;
					}
					else if(leftAction == GreenAction.UP)
					{
						leftAction = GreenAction.NONE;
					}
				}
			}
		}
	}
}
