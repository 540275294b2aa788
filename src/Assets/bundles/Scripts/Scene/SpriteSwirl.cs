/*
 * Shows a spinning swirl whose opacity and turn speed grow with its state. SetSwirlState shows the
 * object for any state above 0 and sets the sprites' alpha, and Update turns it.
 */
using UnityEngine;

public class SpriteSwirl : MonoBehaviour
{
	tk2dBaseSprite[] sprites = new tk2dBaseSprite[0];
	int swirlState;

	static float TURN_SPEED = 120f;

	public void InitSprites()
	{
		sprites = GetComponentsInChildren<tk2dBaseSprite>(true);
		swirlState = 0;
		gameObject.SetActive(false);
	}

	// 0 none, 1 trying, 2 controls reversed, 3 held
	public void SetSwirlState(int state)
	{
		// Repeating the current state returns early, so nothing is changed.
		if(state == swirlState)
		{
			return;
		}
		swirlState = state;
		gameObject.SetActive(state > 0);
		foreach(tk2dBaseSprite sprite in sprites)
		{
			Color color = sprite.color;
			// Alpha is state/3, so state 1 gives about 0.33 and state 3 gives full opacity.
			color.a = state/3f;
			sprite.color = color;
		}
	}

	void Update()
	{
		// The swirl turns state×120 degrees a second, so state 2 gives 240. At state 0 the object
		// is inactive, so Update does not run.
		transform.Rotate(Vector3.forward, swirlState*TURN_SPEED*Time.deltaTime);
	}
}
