/*
 * Starts the game in stages: it waits ten frames, then instantiates the GreenSceneContent prefab
 * from Resources. After ten more frames it calls InitGreenController on the first GreenController
 * in that prefab and disables its own GameObject so Update stops.
 */
using System;
using UnityEngine;

public class SceneLoader : MonoBehaviour
{
	private void Start()
	{
		Application.targetFrameRate = 60;
		Application.runInBackground = true;
		this.loadScene = true;
		this.counter = 10;
	}

	private void Update()
	{
		if (this.counter > 0)
		{
			this.counter--;
			return;
		}
		if (this.loadScene)
		{
			GameObject sceneContent = UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("GreenSceneContent"));
			this.greenController = sceneContent.GetComponentsInChildren<GreenController>(true)[0];
			this.loadScene = false;
			this.counter = 10;
			return;
		}
		this.greenController.InitGreenController();
		gameObject.SetActive(false);
	}

	private int counter;

	private bool loadScene;

	private GreenController greenController;
}
