/*
 * Shows a GreenSand block's durability, acting only when the value changes: at 1 the sprite turns
 * to a broken block, and at 0 it is hidden and a puff plays just in front.
 */
using UnityEngine;

public class SceneSand : SceneObject
{
	/// <summary>
	/// Starts at 2, so a block that begins at durability 2 triggers nothing.
	/// </summary>
	int storedState = 2;
	public tk2dSprite sandSprite;
	public PuffEffect puffEffect;
	GreenSand sand;

	public override void InitSceneObject()
	{
		base.InitSceneObject();
		
		sand = greenObject as GreenSand;
		puffEffect.InitPuffEffect();
	}
	
	public override void UpdateSceneObject()
	{
		base.UpdateSceneObject();
		
		if (storedState != sand.sandDurability) {
			if (sand.sandDurability == 1) {
				sandSprite.SetSprite("blockGrey_broken");
			}
			else if (sand.sandDurability == 0) {
				sandSprite.gameObject.SetActive(false);
				puffEffect.StartPuffEffect(sand.position - 3.05f * Vector3.forward, Quaternion.identity);
			}

			storedState = sand.sandDurability;
		}
	}
}
