// Stand-in for the Unity engine's leaf components and assets (UnityEngine): textures (PNG through StbImageSharp/StbImageWriteSharp), sprites, materials, renderers, animator, audio, particles, colliders, cameras, Physics (no physics world).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear, Trilinear }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public FilterMode filterMode = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		byte[] pixels;
		public Texture2D(int width, int height) { Resize(width, height); }
		public bool Resize(int width, int height) { this.width = width; this.height = height; pixels = new byte[width * height * 4]; return true; }
		public bool LoadImage(byte[] data)
		{
			try
			{
				var img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
				width = img.Width; height = img.Height; pixels = img.Data; return true;
			}
			catch (Exception) { return false; }
		}
		public byte[] EncodeToPNG()
		{
			var ms = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
			return ms.ToArray();
		}
		/// <summary>
		/// Does nothing here, as there is no GPU copy; Unity's Apply uploads the pixel changes to
		/// the GPU.
		/// </summary>
		public void Apply() { }

		// (u, v) and SetPixels start at the bottom-left, as in Unity; the rows here are stored top first.
		public Color GetPixelBilinear(float u, float v)
		{
			float x = u * width - 0.5f, y = v * height - 0.5f;
			int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
			float fx = x - x0, fy = y - y0;
			var c = new float[4];
			for (int k = 0; k < 4; k++)
				c[k] = ((Px(x0, y0, k) * (1 - fx) + Px(x0 + 1, y0, k) * fx) * (1 - fy) + (Px(x0, y0 + 1, k) * (1 - fx) + Px(x0 + 1, y0 + 1, k) * fx) * fy) / 255f;
			return new Color(c[0], c[1], c[2], c[3]);
		}
		/// <summary>
		/// Clamps out-of-range coordinates to the edge pixel whatever the wrap mode, where Unity's
		/// GetPixelBilinear follows the texture's wrap mode, Repeat by default.
		/// </summary>
		float Px(int x, int y, int k) => pixels[((height - 1 - Math.Clamp(y, 0, height - 1)) * width + Math.Clamp(x, 0, width - 1)) * 4 + k];
		public void SetPixels(Color[] colors)
		{
			for (int i = 0; i < colors.Length; i++)
			{
				float[] c = { colors[i].r, colors[i].g, colors[i].b, colors[i].a };
				for (int k = 0; k < 4; k++) pixels[((height - 1 - i / width) * width + i % width) * 4 + k] = (byte)Math.Round(Math.Clamp(c[k], 0f, 1f) * 255f);
			}
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		/// <summary>
		/// pivot and pixelsPerUnit are ignored in this stub; Unity keeps both on the sprite.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) => new Sprite { texture = texture, rect = rect };
	}

	public class Material : Object
	{
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; textures = new Dictionary<string, Texture>(source.textures); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public void SetTexture(string name, Texture value) { textures[name] = value; }
		public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		[SerializeField] Material m_SharedMaterial = new Material();
		bool instanced;
		public Material sharedMaterial { get => m_SharedMaterial; set { m_SharedMaterial = value; instanced = false; } }
		public Material material
		{
			get { if (!instanced) { m_SharedMaterial = m_SharedMaterial == null ? new Material() : new Material(m_SharedMaterial); instanced = true; } return m_SharedMaterial; }
			set { m_SharedMaterial = value; instanced = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public struct AnimatorStateInfo
	{
		readonly Animator animator;
		internal AnimatorStateInfo(Animator a) { animator = a; }
		/// <summary>
		/// Reports the Animator bool of that name rather than checking the current state's name,
		/// unlike Unity; the layer passed to GetCurrentAnimatorStateInfo is ignored too.
		/// </summary>
		public bool IsName(string name) => animator.GetBool(name);
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
		public void SetFloat(string name, float value) { floats[name] = value; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo(this);
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		bool looping;
		float endTime = -1;
		public bool isPlaying => looping || Time.time < endTime;
		public void Play() { Stop(); if (clip == null) return; looping = loop; endTime = Time.time + clip.length; }
		public void PlayOneShot(AudioClip c) { if (c != null) endTime = Math.Max(endTime, Time.time + c.length); }
		public void Stop() { looping = false; endTime = -1; }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public int particleCount { get; private set; }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// Only adds to the count, which never drops because no particle dies here; in Unity
		/// particleCount falls as particles expire.
		/// </summary>
		public void Emit(int count) { particleCount += count; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		internal virtual Vector3 Extents => Vector3.zero;
		internal virtual Vector3 Center => transform.position;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 Extents { get { Vector3 s = Vector3.Scale(transform.lossyScale, size) / 2f; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
		internal override Vector3 Center => transform.TransformPoint(center);
	}

	// Falls under Physics.gravity (see Physics.Fall).
	public class Rigidbody : Component
	{
		internal Vector3 velocity;
	}

	// The object hit: its rigidbody's object when it has one, as in Unity.
	public class Collision
	{
		public Collider collider { get; set; }
		public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
		public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider != null ? collider.gameObject : null;
		public Transform transform => gameObject != null ? gameObject.transform : null;
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>()) if (c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}
		/// <summary>
		/// Returns the point unchanged, with no camera projection, unlike Unity; ScreenPointToRay
		/// likewise starts at the screen point and points along +z.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) => p;
		public Vector3 WorldToScreenPoint(Vector3 p) => p;
		public Ray ScreenPointToRay(Vector3 p) => new Ray(p, Vector3.forward);
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public class Projector : Behaviour { }

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	// Host-facing: lets the host's show print a TextMesh's text and a Renderer's main texture (and a
	// second one, "_MainTex2", after a " + ").
	public static class MediaHost
	{
		static bool registered;
		public static void Register()
		{
			if (registered) return;
			registered = true;
			UI.UIHost.ExtraDescribe += go =>
			{
				var t = go.GetComponent<TextMesh>();
				if (t != null) return t.text;
				var r = go.GetComponent<Renderer>();
				if (r == null || !r.enabled || r.sharedMaterial == null || r.sharedMaterial.mainTexture == null) return null;
				Texture second = r.sharedMaterial.GetTexture("_MainTex2");
				return r.sharedMaterial.mainTexture.name + (second != null ? " + " + second.name : "");
			};
		}
	}

	// No physics world: no raycast hits. After FixedUpdate, rigidbodies of active objects fall and rest
	// on the arena's flat floor at height 0 (ground, not a collider). Contacts: then enabled colliders of
	// active objects whose boxes (unrotated) overlap, of different bodies, at least one with a Rigidbody,
	// on layers not ignored, get OnTrigger*/OnCollision* Enter/Stay/Exit (also on their body's object).
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) { hit = default; return false; }
		public static void IgnoreLayerCollision(int a, int b, bool ignore = true) { if (ignore) ignored.Add((Math.Min(a, b), Math.Max(a, b))); else ignored.Remove((Math.Min(a, b), Math.Max(a, b))); }
		public static bool GetIgnoreLayerCollision(int a, int b) => ignored.Contains((Math.Min(a, b), Math.Max(a, b)));

		static bool Live(Collider c) => c && c.enabled && c.gameObject.activeInHierarchy;

		internal static void Fall(IEnumerable<Rigidbody> bodies)
		{
			foreach (Rigidbody r in bodies)
			{
				if (!r.gameObject.activeInHierarchy) continue;
				r.velocity += gravity * Time.fixedDeltaTime;
				Vector3 p = r.transform.position + r.velocity * Time.fixedDeltaTime;
				if (p.y <= 0f) { p.y = 0f; r.velocity = Vector3.zero; }
				r.transform.position = p;
			}
		}

		internal static void Contacts(List<Collider> all)
		{
			var now = new HashSet<(Collider, Collider)>();
			all.RemoveAll(c => !Live(c));
			Rigidbody[] body = all.Select(c => c.attachedRigidbody).ToArray();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (body[i] == body[j] || !Live(a) || !Live(b) || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
					Vector3 d = a.Center - b.Center, e = a.Extents + b.Extents;
					if (Math.Abs(d.x) > e.x || Math.Abs(d.y) > e.y || Math.Abs(d.z) > e.z) continue;
					now.Add((a, b));
					Message(a, b, touching.Contains((a, b)) ? "Stay" : "Enter");
				}
			foreach (var p in touching) if (!now.Contains(p) && Live(p.Item1) && Live(p.Item2)) Message(p.Item1, p.Item2, "Exit");
			touching = now;
		}

		static void Message(Collider a, Collider b, string phase)
		{
			bool trigger = a.isTrigger || b.isTrigger;
			foreach (var (self, other) in new[] { (a, b), (b, a) })
			{
				object arg = trigger ? other : (object)new Collision { collider = other };
				string m = (trigger ? "OnTrigger" : "OnCollision") + phase;
				Engine.Send(self.gameObject, m, arg);
				Rigidbody body = self.attachedRigidbody;
				if (body != null && body.gameObject != self.gameObject) Engine.Send(body.gameObject, m, arg);
			}
		}
	}
}
