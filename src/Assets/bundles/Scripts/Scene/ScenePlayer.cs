/*
 * Renders a GreenUnit such as the player from its state each update: a landing puff after a
 * power-attack fall, the held weapon's pose, the face sprite, swaps between sword and blaster
 * objects, the sword trail and the swirl sprite. Face and weapon are cached and reapplied only
 * when the unit's value changes. swordRootObject is repointed on weapon changes, so the pose code
 * acts on the current weapon object.
 */
using UnityEngine;
using Xft;

public class ScenePlayer: SceneObject
{
	public GameObject swordRootObject;
	public GameObject swordRotObject;
	public PuffEffect puffEffect;
	public tk2dSprite smileSprite;
	public SpriteSwirl swirlSprite;
	public GameObject blasterRootObject;
	public GameObject swordStoreObject;
	XWeaponTrail weaponTrail;

	GreenUnit greenUnit;
	/// <summary>
	/// These start at the enum's zero value, so a unit whose first smile or weapon already equals
	/// it gets nothing reapplied and keeps the prefab's setup.
	/// </summary>
	GreenUnit.GreenSmile greenSmile;
	GreenUnit.GreenWeapon greenWeapon;

	bool puffCharged;
	float lastUpdate;

	public override void SetGreenObject(GreenObject greenObject)
	{
		base.SetGreenObject(greenObject);
		greenUnit = greenObject as GreenUnit;
	}

	public override void InitSceneObject()
	{
		base.InitSceneObject();
		if (puffEffect != null)
		{
			puffEffect.InitPuffEffect();
			// Only the PLAYER trait gets its puff sprites swapped to "square_blue" from
			// abstactAtlas.
			if (trait == GreenObject.GreenTrait.PLAYER)
			{
				foreach (tk2dBaseSprite baseSprite in puffEffect.baseSprites)
				{
					baseSprite.SetSprite(AtlasStorage.Get().abstactAtlas, "square_blue");
				}
			}
		}
		if (greenObject.trait == GreenObject.GreenTrait.RED_ENEMY)
		{
			transform.GetChild(0).GetComponent<tk2dBaseSprite>().color = new Color(0.98039216f, 0.3137255f, 0.3137255f, 1f);
		}
		if (swirlSprite != null)
		{
			swirlSprite.InitSprites();
		}
	}

	public override void UpdateSceneObject()
	{
		base.UpdateSceneObject();

		if(greenUnit.attackFlag)
		{
			if(greenUnit.greenWeapon == GreenUnit.GreenWeapon.POWER_ATTACK)
			{
				// Falling with a power attack, not on an edge, charges the puff and plays
				// POWERFALL once, on the frame it becomes charged. The first frame back on an edge
				// releases the charge, and only a north slide edge shows the puff.
				if (!greenUnit.onTheEdge)
				{
					if (!puffCharged)
					{
						Sounds.PlaySound(SoundsEnum.POWERFALL);
					}
					puffCharged = true;
				}
				else if (puffCharged)
				{
					if (greenUnit.slideEdgeDir == GreenEdge.EdgeDirection.N)
					{
						puffEffect.StartPuffEffect(greenUnit.position + 0.05f * Vector3.forward, greenUnit.rotation);
					}
					puffCharged = false;
				}
			}
		}
		else
		{
			// Ending the attack drops any charge, so a later landing plays no puff.
			puffCharged = false;
		}

		if((greenUnit.greenWeapon == GreenUnit.GreenWeapon.BLASTER
		||  greenUnit.greenWeapon == GreenUnit.GreenWeapon.SWORD
		||  greenUnit.greenWeapon == GreenUnit.GreenWeapon.STAFF)
		&& swordRootObject != null)
		{
			// swordSide scales x, so -1 mirrors the weapon. Position eases toward weaponPos by
			// 4*dt of the remaining gap, about 6.7% per frame at 60 fps, while rotation snaps.
			swordRootObject.transform.localScale = new Vector3(greenUnit.swordSide, 1f, 1f);
			swordRotObject.transform.localPosition = Vector3.Lerp(swordRotObject.transform.localPosition, greenUnit.weaponPos, 4f*Time.deltaTime);
			swordRotObject.transform.localRotation = greenUnit.weaponRot;
		}

		if(greenSmile != greenUnit.greenSmile)
		{
			if(greenUnit.greenSmile == GreenUnit.GreenSmile.FLAT)
			{
				smileSprite.SetSprite("green_flat");
			}
			else if(greenUnit.greenSmile == GreenUnit.GreenSmile.SMILE)
			{
				smileSprite.SetSprite("green_smile");
			}
			else if(greenUnit.greenSmile == GreenUnit.GreenSmile.TIRED)
			{
				smileSprite.SetSprite("green_tired");
			}
			else if(greenUnit.greenSmile == GreenUnit.GreenSmile.JOY)
			{
				smileSprite.SetSprite("green_joy");
			}
			else if(greenUnit.greenSmile == GreenUnit.GreenSmile.RED_ANGRY)
			{
				smileSprite.SetSprite("red_angry2");
			}
			else if(greenUnit.greenSmile == GreenUnit.GreenSmile.RED_GONE)
			{
				smileSprite.SetSprite("red_gone2");
			}
			else if (greenUnit.greenSmile == GreenUnit.GreenSmile.ALLY_SMILE)
			{
				smileSprite.SetSprite("ally_happy");
			}
			else if (greenUnit.greenSmile == GreenUnit.GreenSmile.ALLY_SAD)
			{
				smileSprite.SetSprite("ally_sad");
			}
			else if (greenUnit.greenSmile == GreenUnit.GreenSmile.YELLOW_COOL)
			{
				smileSprite.SetSprite("yellow_cool");
			}
			else if (greenUnit.greenSmile == GreenUnit.GreenSmile.YELLOW_GONE)
			{
				smileSprite.SetSprite("yellow_gone");
			}
			else if (greenUnit.greenSmile == GreenUnit.GreenSmile.BLUE_COOL)
			{
				smileSprite.SetSprite("blue_stoic");
			}
			else if (greenUnit.greenSmile == GreenUnit.GreenSmile.BLUE_GONE)
			{
				smileSprite.SetSprite("blue_gone");
			}
			
			greenSmile = greenUnit.greenSmile;
		}

		if (greenWeapon != greenUnit.greenWeapon)
		{
			greenWeapon = greenUnit.greenWeapon;
			if(greenWeapon == GreenUnit.GreenWeapon.BLASTER
			&& blasterRootObject != null)
			{
				if(swordRootObject != null)
				{
					swordRootObject.gameObject.SetActive(false);
				}
				// The old weapon is hidden, then swordRootObject and swordRotObject (its first
				// child) are repointed to the new weapon's objects.
				swordRootObject = blasterRootObject;
				swordRotObject = swordRootObject.transform.GetChild(0).gameObject;
				swordRootObject.SetActive(true);
			}
			else if(greenWeapon == GreenUnit.GreenWeapon.SWORD
			&& swordStoreObject != null)
			{
				if (swordRootObject != null)
				{
					swordRootObject.gameObject.SetActive(false);
				}
				swordRootObject = swordStoreObject;
				swordRotObject = swordRootObject.transform.GetChild(0).gameObject;
				swordRootObject.SetActive(true);
				// The first XWeaponTrail under the sword, inactive ones included, drives the trail
				// toggle below.
				weaponTrail = swordRootObject.GetComponentsInChildren<XWeaponTrail>(true)[0];
			}
			else if (greenWeapon == GreenUnit.GreenWeapon.NONE
			&& swordRootObject != null)
			{
				swordRootObject.gameObject.SetActive(false);
			}
		}

		if (greenWeapon == GreenUnit.GreenWeapon.SWORD
		&&  weaponTrail != null
		&&  weaponTrail.trailRenderer != null)
		{
			// The trail shows while swordAttack is 0 or more and hides for negative values.
			weaponTrail.trailRenderer.enabled = greenUnit.swordAttack >= 0;
		}

		// A negative swirlState leaves the swirl sprite unchanged.
		if(greenUnit.swirlState >= 0)
		{
			swirlSprite.SetSwirlState(greenUnit.swirlState);
		}
	}
}
