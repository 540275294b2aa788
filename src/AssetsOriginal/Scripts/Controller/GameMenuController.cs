/*
 * Links four FastButtons to GreenInput's shared static action states and runs the touch-control
 * overlay. Button handlers only record the latest DOWN or UP and mark the touchpad as the input
 * type. While the options object is active, Update polls GreenInput, lets UpdateButtonActions poll
 * the buttons and advance GreenInput's four action states, and then tints held buttons. Otherwise
 * it fades the controls out while a gamepad override is set and back in when it is cleared. It
 * also refreshes the gem count, swaps the attack icon when the player's weapon changes, and cycles
 * four saved layouts that set button sizes and anchor offsets.
 */
using UnityEngine;

public class GameMenuController : MonoBehaviour
{
	public tk2dCameraAnchor leftAnchoir;
	public tk2dCameraAnchor rightAnchoir;
	public tk2dCameraAnchor jumpAnchoir;
	public tk2dCameraAnchor attackAnchoir;
	public FastButton leftButton;
	public FastButton rightButton;
	public FastButton jumpButton;
	public FastButton attackButton;
	/// <summary>
	/// Latest event seen from each button, kept until the next event; UpdateButtonActions turns it
	/// into GreenInput state every frame.
	/// </summary>
	GreenAction leftAction;
	GreenAction rightAction;
	GreenAction jumpAction;
	GreenAction attackAction;
	public GameObject pauseButton;
	public GameObject skipButton;
	public tk2dTextMesh layoutButtonText;
	public tk2dTextMesh musicButtonText;
	public tk2dTextMesh gemText;
	public tk2dSprite attackSprite;
	GreenUnit.GreenWeapon playerWeapon;
	/// <summary>
	/// Mirrors the inverse of GreenInput.gamepadOverride and decides whether offIv fades toward 1
	/// or 0.
	/// </summary>
	bool controllsActive = true;
	/// <summary>
	/// Control opacity factor kept in 0..1; SetControllsIv maps it to sprite alpha.
	/// </summary>
	float offIv = 1.0f;
	/// <summary>
	/// Current layout number, cycled 1 to 4 and saved under "layout".
	/// </summary>
	int layout = 1;

	void Start()
	{
		leftButton.ButtonDownEvent += ButtonLeftDown;
		leftButton.ButtonUpEvent += ButtonLeftUp;
		rightButton.ButtonDownEvent += ButtonRightDown;
		rightButton.ButtonUpEvent += ButtonRightUp;
		jumpButton.ButtonDownEvent += ButtonJumpDown;
		jumpButton.ButtonUpEvent += ButtonJumpUp;
		attackButton.ButtonDownEvent += ButtonAttackDown;
		attackButton.ButtonUpEvent += ButtonAttackUp;
		
		// Shows OFF only for a volume of exactly 0; any other value reads ON.
		musicButtonText.text = Sounds.Get().GetMusicVolume() == 0 ? "OFF" : "ON";
	}

	void Update()
	{
		// The gem count is refreshed only while the pause button is shown.
		if (pauseButton.activeInHierarchy) {
			gemText.text = GreenLevelData.Get().GetAllGems().ToString();
		}
		
		// Any touch clears the gamepad override, so the touch controls fade back in.
		if (Input.multiTouchEnabled && Input.touchCount > 0) {
			GreenInput.gamepadOverride = false;
		}
		
		if (GreenController.Get().optionsObject.activeInHierarchy) {
			GreenInput.Get().UpdateInput();
			GreenInput.Get().UpdateGamepad();
			UpdateButtonActions();
			
			HighlightButton(leftButton, GreenInput.leftAction == GreenAction.DOWN || GreenInput.leftAction == GreenAction.PRESS);
			HighlightButton(rightButton, GreenInput.rightAction == GreenAction.DOWN || GreenInput.rightAction == GreenAction.PRESS);
			HighlightButton(jumpButton, GreenInput.jumpAction == GreenAction.DOWN || GreenInput.jumpAction == GreenAction.PRESS);
			HighlightButton(attackButton, GreenInput.attackAction == GreenAction.DOWN || GreenInput.attackAction == GreenAction.PRESS);

		}
		else {
			if (controllsActive == GreenInput.gamepadOverride) {
				controllsActive = !GreenInput.gamepadOverride;
			}

			// offIv moves by the frame time and is clamped, so a full fade in or out takes about
			// one second.
			if (controllsActive && offIv < 1.0f) {
				offIv += Time.deltaTime;
				if (offIv > 1.0f) {
					offIv = 1.0f;
				}

				SetControllsIv(offIv);
			}
			else if (!controllsActive && offIv > 0f) {
				offIv -= Time.deltaTime;
				if (offIv < 0.0f) {
					offIv = 0.0f;
				}

				SetControllsIv(offIv);
			}
		}

		// The cached weapon makes SetSprite run only when the weapon changes; weapons other than
		// these two keep the previous icon.
		if (GreenLevelData.Get () != null && GreenLevelData.Get ().greenPlayer != null && playerWeapon != GreenLevelData.Get ().greenPlayer.greenWeapon) {
			playerWeapon = GreenLevelData.Get ().greenPlayer.greenWeapon;
			if (playerWeapon == GreenUnit.GreenWeapon.POWER_ATTACK) {
				attackSprite.SetSprite("hit_slide");
			}
			else if (playerWeapon == GreenUnit.GreenWeapon.BLASTER) {
				attackSprite.SetSprite("blaster_icon3");
			}
		}
	}

	public void ButtonLeftDown(FastButton source)
	{
		leftAction = GreenAction.DOWN;
		GreenInput.currentLeftType = GreenInput.INPUT_TYPE.TOUCHPAD;
	}

	public void ButtonLeftUp(FastButton source)
	{
		leftAction = GreenAction.UP;
		GreenInput.currentLeftType = GreenInput.INPUT_TYPE.TOUCHPAD;
	}

	public void ButtonRightDown(FastButton source)
	{
		rightAction = GreenAction.DOWN;
		GreenInput.currentRightType = GreenInput.INPUT_TYPE.TOUCHPAD;
	}

	public void ButtonRightUp(FastButton source)
	{
		rightAction = GreenAction.UP;
		GreenInput.currentRightType = GreenInput.INPUT_TYPE.TOUCHPAD;
	}

	public void ButtonJumpDown(FastButton source)
	{
		jumpAction = GreenAction.DOWN;
		GreenInput.currentJumpType = GreenInput.INPUT_TYPE.TOUCHPAD;
	}

	public void ButtonJumpUp(FastButton source)
	{
		jumpAction = GreenAction.UP;
		GreenInput.currentJumpType = GreenInput.INPUT_TYPE.TOUCHPAD;
	}

	public void ButtonAttackDown(FastButton source)
	{
		attackAction = GreenAction.DOWN;
		GreenInput.currentAttackType = GreenInput.INPUT_TYPE.TOUCHPAD;
	}

	public void ButtonAttackUp(FastButton source)
	{
		attackAction = GreenAction.UP;
		GreenInput.currentAttackType = GreenInput.INPUT_TYPE.TOUCHPAD;
	}

	/// <summary>
	/// The buttons are polled first, so events they fire this frame are applied below.
	/// </summary>
	public void UpdateButtonActions()
	{
		leftButton.UpdateButton();
		rightButton.UpdateButton();
		attackButton.UpdateButton();
		jumpButton.UpdateButton();

		// While a button is held, the GreenInput state goes from NONE or UP to DOWN on the first
		// frame and to PRESS after that. For example, holding for three frames gives DOWN, PRESS,
		// PRESS.
		if (leftAction == GreenAction.DOWN) {
			if (GreenInput.leftAction == GreenAction.NONE || GreenInput.leftAction == GreenAction.UP) {
				GreenInput.leftAction = GreenAction.DOWN;
			}
			else if (GreenInput.leftAction == GreenAction.DOWN) {
				GreenInput.leftAction = GreenAction.PRESS;
			}
		}
		else if (leftAction == GreenAction.UP) {
			if (GreenInput.currentLeftType == GreenInput.INPUT_TYPE.TOUCHPAD) {
				if (GreenInput.leftAction == GreenAction.PRESS || GreenInput.leftAction == GreenAction.DOWN) {
					GreenInput.leftAction = GreenAction.UP;
				}
				else if (GreenInput.leftAction == GreenAction.UP) {
					GreenInput.leftAction = GreenAction.NONE;
				}
			}
		}

		// Same DOWN, PRESS, UP, NONE progression for right, jump and attack.
		if (rightAction == GreenAction.DOWN) {
			if (GreenInput.rightAction == GreenAction.NONE || GreenInput.rightAction == GreenAction.UP) {
				GreenInput.rightAction = GreenAction.DOWN;
			}
			else if (GreenInput.rightAction == GreenAction.DOWN) {
				GreenInput.rightAction = GreenAction.PRESS;
			}
		}
		else if (rightAction == GreenAction.UP) {
			if (GreenInput.currentRightType == GreenInput.INPUT_TYPE.TOUCHPAD) {
				if (GreenInput.rightAction == GreenAction.PRESS || GreenInput.rightAction == GreenAction.DOWN) {
					GreenInput.rightAction = GreenAction.UP;
				}
				else if (GreenInput.rightAction == GreenAction.UP) {
					GreenInput.rightAction = GreenAction.NONE;
				}
			}
		}
		

		if (jumpAction == GreenAction.DOWN) {
			if (GreenInput.jumpAction == GreenAction.NONE || GreenInput.jumpAction == GreenAction.UP) {
				GreenInput.jumpAction = GreenAction.DOWN;
			}
			else if (GreenInput.jumpAction == GreenAction.DOWN) {
				GreenInput.jumpAction = GreenAction.PRESS;
			}
		}
		else if (jumpAction == GreenAction.UP) {
			if (GreenInput.currentJumpType == GreenInput.INPUT_TYPE.TOUCHPAD) {
				if (GreenInput.jumpAction == GreenAction.PRESS || GreenInput.jumpAction == GreenAction.DOWN) {
					GreenInput.jumpAction = GreenAction.UP;
				}
				else if (GreenInput.jumpAction == GreenAction.UP) {
					GreenInput.jumpAction = GreenAction.NONE;
				}
			}
		}
		

		if (attackAction == GreenAction.DOWN) {
			if (GreenInput.attackAction == GreenAction.NONE || GreenInput.attackAction == GreenAction.UP) {
				GreenInput.attackAction = GreenAction.DOWN;
			}
			else if (GreenInput.attackAction == GreenAction.DOWN) {
				GreenInput.attackAction = GreenAction.PRESS;
			}
		}
		else if (attackAction == GreenAction.UP) {
			if (GreenInput.currentAttackType == GreenInput.INPUT_TYPE.TOUCHPAD) {
				if (GreenInput.attackAction == GreenAction.PRESS || GreenInput.attackAction == GreenAction.DOWN) {
					GreenInput.attackAction = GreenAction.UP;
				}
				else if (GreenInput.attackAction == GreenAction.UP) {
					GreenInput.attackAction = GreenAction.NONE;
				}
			}
		}
	}

	public void ChangeMusic()
	{
		// Toggles between 0 and 1 and saves, so any non-zero volume becomes 0.
		Sounds.Get().SetMusicVol(Sounds.Get().GetMusicVolume() == 0 ? 1 : 0, true);
		musicButtonText.text = Sounds.Get().GetMusicVolume() == 0 ? "OFF" : "ON";
	}
	
	public void ChangeGamepad()
	{
	}

	public void ChangeLayout()
	{
		// Wraps 4 back to 1, giving the sequence 1, 2, 3, 4, 1.
		layout++;
		if (layout == 5) {
			layout = 1;
		}
		
		PlayerPrefs.SetInt("layout", layout);
		layoutButtonText.text = "Layout " + layout;
		
		SetLayout(layout);
	}

	public void LoadLayout()
	{
		// A missing key reads as 0 and is mapped to layout 1; stored values outside 1..4 make
		// SetLayout change nothing.
		layout = PlayerPrefs.GetInt("layout");
		
		if (layout == 0) {
			layout = 1;
		}
		layoutButtonText.text = "Layout " + layout;
		
		SetLayout(layout);
	}

	public void SetLayout(int layout)
	{
		// Left and right sit at x = off and 3*off, and jump and attack mirror them at negative x.
		// Layout 1 uses scale 1.4 with off 80. Layout 2 raises left and jump to 160. Layouts 3 and
		// 4 use scale 1.7 with off 90, and layout 4 raises left to 160 and jump to 180.
		if (layout == 1) {
			ChangeButtonSize(leftButton, 1.4f * Vector3.one);
			ChangeButtonSize(rightButton, 1.4f * Vector3.one);
			ChangeButtonSize(jumpButton, 1.4f * Vector3.one);
			ChangeButtonSize(attackButton, 1.4f * Vector3.one);
			float off = 80;
			leftAnchoir.AnchorOffsetPixels = new Vector2(off, off);
			rightAnchoir.AnchorOffsetPixels = new Vector2(3.0f * off, off);
			jumpAnchoir.AnchorOffsetPixels = new Vector2(-off, off);
			attackAnchoir.AnchorOffsetPixels = new Vector2(-3.0f * off, off);
		}
		else if (layout == 2) {
			ChangeButtonSize(leftButton, 1.4f * Vector3.one);
			ChangeButtonSize(rightButton, 1.4f * Vector3.one);
			ChangeButtonSize(jumpButton, 1.4f * Vector3.one);
			ChangeButtonSize(attackButton, 1.4f * Vector3.one);
			float off = 80;
			leftAnchoir.AnchorOffsetPixels = new Vector2(off, 2.0f * off);
			rightAnchoir.AnchorOffsetPixels = new Vector2(3.0f * off, off);
			jumpAnchoir.AnchorOffsetPixels = new Vector2(-off, 2.0f * off);
			attackAnchoir.AnchorOffsetPixels = new Vector2(-3.0f * off, off);
		}
		else if (layout == 3) {
			float scaf = 1.7f;
			ChangeButtonSize(leftButton, scaf * Vector3.one);
			ChangeButtonSize(rightButton, scaf * Vector3.one);
			ChangeButtonSize(jumpButton, scaf * Vector3.one);
			ChangeButtonSize(attackButton, scaf * Vector3.one);
			float off = 90;
			leftAnchoir.AnchorOffsetPixels = new Vector2(off, off);
			rightAnchoir.AnchorOffsetPixels = new Vector2(3.0f * off, off);
			jumpAnchoir.AnchorOffsetPixels = new Vector2(-off, off);
			attackAnchoir.AnchorOffsetPixels = new Vector2(-3.0f * off, off);
		}
		else if (layout == 4) {
			float scaf = 1.7f;
			ChangeButtonSize(leftButton, scaf * Vector3.one);
			ChangeButtonSize(rightButton, scaf * Vector3.one);
			ChangeButtonSize(jumpButton, scaf * Vector3.one);
			ChangeButtonSize(attackButton, scaf * Vector3.one);
			float off = 90;
			leftAnchoir.AnchorOffsetPixels = new Vector2(off, 160.0f);
			rightAnchoir.AnchorOffsetPixels = new Vector2(3.0f * off, off);
			jumpAnchoir.AnchorOffsetPixels = new Vector2(-off, 2.0f * off);
			attackAnchoir.AnchorOffsetPixels = new Vector2(-3.0f * off, off);
		}
	}

	public void ChangeButtonSize(FastButton fastButton, Vector3 size)
	{
		// The hit box is 1.1 times the size plus an extra 3 times the height. At 1.4 it is 1.54
		// wide and 1.54 + 4.2 = 5.74 tall, while the sprite becomes 140 by 140.
		fastButton.GetComponent<BoxCollider>().size = 1.1f * size + new Vector3(0f, 3.0f * size.y, 0f);
		fastButton.transform.GetChild(0).GetComponent<tk2dSlicedSprite>().dimensions = 100.0f * size;
	}

	/// <summary>
	/// The button's child 0 must hold a tk2dSlicedSprite: opaque green while held, half-transparent
	/// white otherwise.
	/// </summary>
	public void HighlightButton(FastButton fastButton, bool highlight)
	{
		if (highlight) {
			fastButton.transform.GetChild(0).GetComponent<tk2dSlicedSprite>().color = new Color(0.0f, 1.0f, 0.0f, 1.0f);
		}
		else {
			fastButton.transform.GetChild(0).GetComponent<tk2dSlicedSprite>().color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
		}
	}

	public void SetControllsVisible()
	{
		// Shows the controls at full opacity at once, with no fade.
		GreenInput.gamepadOverride = false;
		offIv = 1.0f;
		controllsActive = true;
		
		SetControllsIv(offIv);
	}

	/// <summary>
	/// The background takes half of iv as its alpha and the icon sprite at child 0 of child 0 takes
	/// the full iv. Only negative values are clamped.
	/// </summary>
	public void SetControllsIv(float iv)
	{
		if (iv < 0f) {
			iv = 0f;
		}
		
		leftButton.transform.GetChild(0).GetComponent<tk2dSlicedSprite>().color = new Color(1f, 1f, 1f, iv * 0.5f);
		leftButton.transform.GetChild(0).GetChild(0).GetComponent<tk2dBaseSprite>().color = new Color(1f, 1f, 1f, iv);
		rightButton.transform.GetChild(0).GetComponent<tk2dSlicedSprite>().color = new Color(1f, 1f, 1f, iv * 0.5f);
		rightButton.transform.GetChild(0).GetChild(0).GetComponent<tk2dBaseSprite>().color = new Color(1f, 1f, 1f, iv);
		jumpButton.transform.GetChild(0).GetComponent<tk2dSlicedSprite>().color = new Color(1f, 1f, 1f, iv * 0.5f);
		jumpButton.transform.GetChild(0).GetChild(0).GetComponent<tk2dBaseSprite>().color = new Color(1f, 1f, 1f, iv);
		attackButton.transform.GetChild(0).GetComponent<tk2dSlicedSprite>().color = new Color(1f, 1f, 1f, iv * 0.5f);
		attackButton.transform.GetChild(0).GetChild(0).GetComponent<tk2dBaseSprite>().color = new Color(1f, 1f, 1f, iv);
	}
}
