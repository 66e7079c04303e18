// Stand-in for the Unity engine's leaf components and assets (UnityEngine): textures (PNG through StbImageSharp/StbImageWriteSharp), sprites, materials, renderers, animator, audio, particles, colliders, cameras, Physics (no physics world).
using System;
using System.Collections.Generic;
using System.IO;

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
		public void Apply() { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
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
		public void Emit(int count) { particleCount += count; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider { }

	public class Collision
	{
		public Collider collider { get; set; }
		public GameObject gameObject => collider != null ? collider.gameObject : null;
		public Transform transform => collider != null ? collider.transform : null;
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

	// Host-facing: lets the host's show print a TextMesh's text and a Renderer's main texture.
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
				return r != null && r.enabled && r.sharedMaterial != null && r.sharedMaterial.mainTexture != null ? r.sharedMaterial.mainTexture.name : null;
			};
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) { hit = default; return false; }
	}
}
