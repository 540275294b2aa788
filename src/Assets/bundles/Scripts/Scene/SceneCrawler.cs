/*
 * Animates a crawler. Once it has a target, its eye fades from green to red over about a second
 * and turns with the chase rotation. Its two legs circle while it walks, and one puff plays when
 * it becomes inactive.
 */
using UnityEngine;
using Xft;

public class SceneCrawler: SceneObject
{
	public tk2dSprite backSprite;
	public tk2dSprite eyeSprite;
	public GameObject eyeBackObj;
	public tk2dSprite leg1;
	public tk2dSprite leg2;
	public PuffEffect puffEffect;
	UnitCrawler crawler;

	float redEye;
	bool puff;

	public override void InitSceneObject()
	{
		base.InitSceneObject();
		eyeSprite.color = new Color(0f, 0.5f, 0f);
		puffEffect.InitPuffEffect();
	}
	
	public override void SetGreenObject(GreenObject greenObject)
	{
		base.SetGreenObject(greenObject);
		crawler = greenObject as UnitCrawler;
	}

	public override void UpdateSceneObject()
	{
		base.UpdateSceneObject();

		if(crawler.greenTarget != null)
		{
			if(redEye < 1f)
			{
				// redEye is clamped at 1 and nothing here lowers it, so the eye keeps its colour
				// after the target is lost.
				redEye += Time.deltaTime;
				if(redEye > 1f)
				{
					redEye = 1f;
				}
				eyeSprite.color = Color.Lerp(new Color(0f, 0.5f, 0f), new Color(0.5f, 0f, 0f), redEye);
			}
			eyeBackObj.transform.rotation = crawler.chaserRot;
		}

		if(crawler.moveLeft || crawler.moveRight)
		{
			const float walkRadius = 0.1f;
			// Legs move on circles of radius 0.1 around their rest points, half a turn apart, and
			// y is floored at -0.42 so the low arc flattens. Example: GetMoveIv 0.75 puts leg1 at
			// y -0.521, floored to -0.42, and leg2 at -0.321.
			Vector3 p1 = walkRadius*new Vector3(Mathf.Cos(2f*Mathf.PI*crawler.GetMoveIv()), Mathf.Sin(2f*Mathf.PI*crawler.GetMoveIv()), 0f);
			Vector3 p2 = walkRadius*new Vector3(Mathf.Cos(Mathf.PI+2f*Mathf.PI*crawler.GetMoveIv()), Mathf.Sin(Mathf.PI+2f*Mathf.PI*crawler.GetMoveIv()), 0f);
			p1 = new Vector3(-0.23f, -0.421f, -0.15f)+p1;
			p2 = new Vector3(0.23f, -0.421f, -0.15f)+p2;
			if(p1.y < -0.42f)
			{
				p1.y = -0.42f;
			}
			if(p2.y < -0.42f)
			{
				p2.y = -0.42f;
			}

			leg1.transform.localPosition = p1;
			leg2.transform.localPosition = p2;
		}
		else
		{
			leg1.transform.localPosition = new Vector3(-0.23f, -0.421f, -0.15f);
			leg2.transform.localPosition = new Vector3(0.23f, -0.421f, -0.15f);
		}

		if(!crawler.active && !puff)
		{
			// puff makes the effect start only once.
			puff = true;
			puffEffect.StartPuffEffect(crawler.position-8.05f*Vector3.forward, Quaternion.identity);
		}
	}
}
