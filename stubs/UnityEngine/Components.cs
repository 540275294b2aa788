// Stand-in for the UnityEngine components Greentar uses: Camera (an orthographic camera, enough to
// turn a touch into a ray), Ray, RaycastHit, BoxCollider (size, center, Raycast), AudioSource
// (remembers the names of the clips it played), AudioClip, Material, ParticleSystem, Renderer and
// ParticleSystemRenderer. Nothing is drawn and no sound is made. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// A 1280x720 screen, 100 pixels a unit.
		const float orthographicSize = 3.6f;
		const int pixelWidth = 1280;
		const int pixelHeight = 720;

		public static Camera main
		{
			get { return (Camera)FindObjectOfType(typeof(Camera)); }
		}

		float HalfWidth
		{
			get { return orthographicSize * pixelWidth / pixelHeight; }
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 offset = new Vector3((position.x / pixelWidth - 0.5f) * 2f * HalfWidth, (position.y / pixelHeight - 0.5f) * 2f * orthographicSize, 0f);
			return new Ray(transform.position + transform.rotation * offset, transform.rotation * Vector3.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((local.x / (2f * HalfWidth) + 0.5f) * pixelWidth, (local.y / (2f * orthographicSize) + 0.5f) * pixelHeight, local.z);
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
	}

	public class BoxCollider : Component
	{
		public Vector3 size = Vector3.one;
		public Vector3 center = Vector3.zero;

		// The ray against the box in the box's own space (slab test).
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 origin = transform.InverseTransformPoint(ray.origin);
			Vector3 direction = transform.InverseTransformPoint(ray.origin + ray.direction) - origin;
			float near = float.NegativeInfinity;
			float far = float.PositiveInfinity;
			float[] o = { origin.x, origin.y, origin.z };
			float[] d = { direction.x, direction.y, direction.z };
			float[] min = { center.x - 0.5f * size.x, center.y - 0.5f * size.y, center.z - 0.5f * size.z };
			float[] max = { center.x + 0.5f * size.x, center.y + 0.5f * size.y, center.z + 0.5f * size.z };
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1E-07f)
				{
					if (o[i] < min[i] || o[i] > max[i])
					{
						return false;
					}
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i];
				float t2 = (max[i] - o[i]) / d[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			return near <= far && far >= 0f && near <= maxDistance;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;

		// The names of the clips played, oldest first, for the host to print.
		public readonly List<string> played = new List<string>();

		public bool isPlaying { get; private set; }

		public void PlayOneShot(AudioClip oneShot)
		{
			played.Add(oneShot.name);
		}

		public void Play()
		{
			isPlaying = true;
			played.Add(clip.name);
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class Material : Object
	{
	}

	public class ParticleSystem : Component
	{
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class ParticleSystemRenderer : Renderer
	{
	}
}
