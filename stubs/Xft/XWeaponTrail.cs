// Stand-in for Xft's XWeaponTrail (the sword trail): only the renderer the game switches on and off.
using UnityEngine;

namespace Xft
{
	public class XWeaponTrail : MonoBehaviour
	{
		public Renderer trailRenderer;
	}
}
