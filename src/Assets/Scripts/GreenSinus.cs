/*
 * Keeps a shared, ever-growing time counter and its sine; InitInstance must run before UpdateSin
 * or GetSin, since both use the static instance.
 */
using UnityEngine;

public class GreenSinus
{
	public static void InitInstance()
	{
		GreenSinus.instance = new GreenSinus();
	}

	public static void UpdateSin(float dt)
	{
		GreenSinus.instance.ct += dt;
		GreenSinus.instance.sinV = Mathf.Sin(GreenSinus.instance.ct);
	}

	public static float GetSin()
	{
		return GreenSinus.instance.sinV;
	}

	public static GreenSinus instance;

	public float ct;

	public float sinV;
}
