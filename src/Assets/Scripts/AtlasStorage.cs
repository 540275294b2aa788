/*
 * Exposes two sprite collection fields through a static Get, which returns null until this
 * component's Start has run.
 */
using UnityEngine;

public class AtlasStorage : MonoBehaviour
{
	public static AtlasStorage Get()
	{
		return AtlasStorage.instance;
	}

	private void Start()
	{
		AtlasStorage.instance = this;
	}

	private void Update()
	{
	}

	public tk2dSpriteCollectionData abstactAtlas;

	public tk2dSpriteCollectionData metalAtlas;

	private static AtlasStorage instance;
}
