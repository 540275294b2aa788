/*
 * Runs the menu's slide-to-start control and best-score panel. Pressing the locked button hides
 * the menu and shows the new-game button. Releasing restores them, starts a new game if the button
 * was dragged into place, then snaps it back.
 */
using UnityEngine;



public class MenuController : MonoBehaviour 
{
	public SceneScore bestSceneScore;
	public GameObject menuRoot;
	public GameObject newGameButton;
	public tk2dButton lockedButton;
	Vector3 lockStartPos;


	void Start () 
	{
		lockedButton.ButtonDownEvent += LockedPressed;
		lockedButton.ButtonUpEvent += LockedReleased;
		lockStartPos = lockedButton.transform.localPosition;
	}

	void Update ()
	{

	}

	public void ShowBestScore()
	{
		int highGems = GreenPrefs.GetHighGems();
		bestSceneScore.gemsScore.text = highGems == 0 ? "NO GEMS!" : highGems.ToString();
		bestSceneScore.timeScore.text = GreenPrefs.GetHighTime();
		bestSceneScore.gameObject.SetActive(true);
	}

	public void LockedPressed(tk2dButton tk2dButton)
	{
		menuRoot.SetActive(false);
		newGameButton.gameObject.SetActive(true);
	}

	public void LockedReleased(tk2dButton tk2dButton)
	{
		menuRoot.SetActive(true);
		newGameButton.gameObject.SetActive(false);
		// A release at local x of -2.5, for example, lies inside (-3.1, -1.8) and starts a new
		// game.
		if (lockedButton.transform.localPosition.x < -1.8f && lockedButton.transform.localPosition.x > -3.1f)
		{
			GreenController.Get().NewGame();
		}
		lockedButton.transform.localPosition = lockStartPos;
	}



}
