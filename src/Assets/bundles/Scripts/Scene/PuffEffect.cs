/*
 * Sprites burst outward and fade over half a second. InitPuffEffect must run first, since it
 * records each child sprite's start offset and hides the object. StartPuffEffect moves and turns
 * the effect, restarts it even while one is running and shows it, and Update then advances the
 * puff until it hides itself.
 */
using UnityEngine;

public class PuffEffect : MonoBehaviour
{
	public tk2dBaseSprite[] baseSprites = new tk2dBaseSprite[0];
	Vector3[] startPositions = new Vector3[0];
	float puffIv;

	static float PUFF_TIME = 0.5f;
	static float PUFF_SPREAD = 4f;

	public void InitPuffEffect()
	{
		baseSprites = GetComponentsInChildren<tk2dBaseSprite>(true);
		startPositions = new Vector3[baseSprites.Length];
		for(int i = 0; i < baseSprites.Length; i++)
		{
			startPositions[i] = baseSprites[i].transform.localPosition;
		}
		gameObject.SetActive(false);
	}

	public void StartPuffEffect(Vector3 position, Quaternion rotation)
	{
		transform.position = position;
		transform.rotation = rotation;
		puffIv = 0f;
		UpdatePuff();
		gameObject.SetActive(true);
	}

	void Update()
	{
		// With PUFF_TIME at 0.5, a puff lasts about 30 frames at 60 frames per second.
		puffIv += Time.deltaTime / PUFF_TIME;
		if(puffIv >= 1f)
		{
			gameObject.SetActive(false);
		}
		else
		{
			UpdatePuff();
		}
	}

	void UpdatePuff()
	{
		for(int i = 0; i < baseSprites.Length; i++)
		{
			// The offsets scale from 1x to 5x, so a sprite starting at (0.1, 0.1) sits at (0.3,
			// 0.3) halfway through, with alpha 0.5.
			baseSprites[i].transform.localPosition = (1f+PUFF_SPREAD*puffIv)*startPositions[i];
			Color color = baseSprites[i].color;
			color.a = 1f-puffIv;
			baseSprites[i].color = color;
		}
	}
}
