/*
 * Fills the score screen's gem and time texts from stored values once, at initialisation.
 */
using UnityEngine;

public class SceneScore : SceneObject
{
	public tk2dTextMesh gemsScore;
	public tk2dTextMesh timeScore;
	public override void InitSceneObject()
	{
		base.InitSceneObject();
		gemsScore.text = GreenPrefs.GetStoredGems().ToString();
		timeScore.text = GreenPrefs.GetStoredTime();
	}
}
