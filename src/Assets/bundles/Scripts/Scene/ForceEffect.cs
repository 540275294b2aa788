/*
 * A pulse that grows and fades over one second. InitPuffEffect gathers the child sprites, inactive
 * ones included, and hides the object. StartPuffEffect restarts the pulse only while the object is
 * hidden, and Update advances it until the object hides itself.
 */
using UnityEngine;

public class ForceEffect : MonoBehaviour
{
	tk2dBaseSprite[] sprites = new tk2dBaseSprite[0];
	float pulseIv;

	static float PULSE_TIME = 1f;

	public void InitPuffEffect()
	{
		sprites = GetComponentsInChildren<tk2dBaseSprite>(true);
		gameObject.SetActive(false);
	}

	public void StartPuffEffect()
	{
		if(gameObject.activeSelf)
		{
			return;
		}
		pulseIv = 0f;
		UpdatePulse();
		gameObject.SetActive(true);
	}

	void Update()
	{
		pulseIv += Time.deltaTime / PULSE_TIME;
		if(pulseIv >= 1f)
		{
			gameObject.SetActive(false);
		}
		else
		{
			UpdatePulse();
		}
	}

	void UpdatePulse()
	{
		// Scale runs from 0.1 to 1 while alpha runs from 1 to 0, so at pulseIv 0.5 the scale is
		// 0.55 and the sprites are half transparent.
		transform.localScale = (0.1f+0.9f*pulseIv)*Vector3.one;
		foreach(tk2dBaseSprite sprite in sprites)
		{
			Color color = sprite.color;
			color.a = 1f-pulseIv;
			sprite.color = color;
		}
	}
}
