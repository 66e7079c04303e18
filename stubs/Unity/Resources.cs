// Stand-in for the Unity engine's Resources: loads from <dataPath>/Resources the files
// <path>.prefab (a GameObject from the JSON prefab format), .json/.txt/.bytes (TextAsset),
// .png (Texture2D, or Sprite when asked) and .wav (AudioClip); the same object each time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Finds the files named by a path under one Resources folder, tries them in sorted order and
	/// returns the first whose object fits the asked type; each object made is cached by file path,
	/// with a separate entry for a PNG asked for as a Sprite, which is built on the cached texture.
	/// Prefabs are built by PrefabLoader in two passes, first the object tree with its components
	/// and then each component's members by reflection, so a member can refer by path to any object
	/// in the tree.
	/// </summary>
	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public byte[] bytes { get; internal set; }
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; bytes = System.Text.Encoding.UTF8.GetBytes(text); }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] textExt = { ".json", ".txt", ".bytes" };

		/// <summary>
		/// Only this one folder is searched, unlike Unity, which loads from every folder named
		/// Resources under the project's Assets.
		/// </summary>
		static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			string full = Path.Combine(Root, path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f))
			{
				Object o = LoadFile(file, type);
				if (o != null) return o;
			}
			return null;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
		public static Object[] LoadAll(string path, Type type)
		{
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => LoadFile(f, type)).Where(o => o != null).ToArray();
		}

		static Object LoadFile(string file, Type type)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			string name = Path.GetFileNameWithoutExtension(file);
			bool sprite = type == typeof(Sprite);
			string key = file + (sprite ? "#sprite" : "");
			if (!cache.TryGetValue(key, out Object o))
			{
				if (ext == ".prefab") o = PrefabLoader.Load(File.ReadAllText(file));
				else if (textExt.Contains(ext)) o = new TextAsset { text = File.ReadAllText(file), bytes = File.ReadAllBytes(file) };
				else if (ext == ".png" && sprite)
				{
					var tex = (Texture2D)LoadFile(file, typeof(Texture2D));
					o = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
				}
				else if (ext == ".png") { var tex = new Texture2D(2, 2); tex.LoadImage(File.ReadAllBytes(file)); o = tex; }
				else if (ext == ".wav") o = new AudioClip(name, WavLength(File.ReadAllBytes(file)));
				if (o == null) return null;
				o.name = name;
				cache[key] = o;
			}
			return type.IsInstanceOfType(o) ? o : null;
		}

		static float WavLength(byte[] b)
		{
			int byteRate = BitConverter.ToInt32(b, 28);
			for (int i = 12; i + 8 <= b.Length; i += 8 + BitConverter.ToInt32(b, i + 4))
				if (b[i] == 'd' && b[i + 1] == 'a' && b[i + 2] == 't' && b[i + 3] == 'a') return byteRate > 0 ? BitConverter.ToInt32(b, i + 4) / (float)byteRate : 0f;
			return 0f;
		}

		/// <summary>
		/// Does nothing in this stub and returns nothing, unlike Unity, which unloads assets that
		/// nothing references any more and returns an AsyncOperation; here cached objects stay
		/// loaded.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	internal static class PrefabLoader
	{
		internal static GameObject Load(string json)
		{
			using JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
			bool assets = Engine.creatingAssets;
			Engine.creatingAssets = true;
			try
			{
				var pending = new List<(Component, JsonElement)>();
				GameObject root = Build(doc.RootElement, pending);
				foreach (var (c, e) in pending)
					foreach (JsonProperty p in e.EnumerateObject())
						if (p.Name != "type") Set(c, p.Name, p.Value, root);
				return root;
			}
			finally { Engine.creatingAssets = assets; }
		}

		static GameObject Build(JsonElement e, List<(Component, JsonElement)> pending)
		{
			bool rect = e.TryGetProperty("rect", out JsonElement r);
			var go = new GameObject(Str(e, "name") ?? "GameObject", rect ? new[] { typeof(RectTransform) } : new Type[0]);
			if (Str(e, "tag") != null) go.tag = Str(e, "tag");
			if (e.TryGetProperty("layer", out JsonElement l)) go.layer = l.GetInt32();
			if (e.TryGetProperty("active", out JsonElement a)) go.activeSelfFlag = a.GetBoolean();
			if (rect)
			{
				var rt = (RectTransform)go.transform;
				rt.anchoredPosition = new Vector2(F(r, "x"), F(r, "y"));
				rt.sizeDelta = new Vector2(F(r, "w"), F(r, "h"));
			}
			if (e.TryGetProperty("components", out JsonElement comps))
				foreach (JsonElement ce in comps.EnumerateArray())
				{
					Type t = FindType(Str(ce, "type"));
					Component c = t == typeof(Transform) || t == typeof(RectTransform) ? go.transform : go.GetComponent(t) ?? go.AddComponent(t);
					pending.Add((c, ce));
				}
			if (e.TryGetProperty("children", out JsonElement children))
				foreach (JsonElement ch in children.EnumerateArray())
					Build(ch, pending).transform.SetParent(go.transform, false);
			return go;
		}

		static string Str(JsonElement e, string p) { return e.TryGetProperty(p, out JsonElement v) ? v.GetString() : null; }
		static float F(JsonElement e, string p) { return e.TryGetProperty(p, out JsonElement v) ? v.GetSingle() : 0f; }

		internal static Type FindType(string name)
		{
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = asm.GetType(name);
				if (t != null) return t;
			}
			throw new InvalidOperationException("Prefab names an unknown type: " + name);
		}

		static void Set(object target, string member, JsonElement value, GameObject root)
		{
			Type t = target.GetType();
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type bt = t; bt != null; bt = bt.BaseType)
			{
				FieldInfo f = bt.GetField(member, all | BindingFlags.DeclaredOnly) ?? bt.GetField("m_" + char.ToUpper(member[0]) + member.Substring(1), all | BindingFlags.DeclaredOnly);
				if (f != null)
				{
					if (typeof(IInstantiateCopy).IsAssignableFrom(f.FieldType) && value.ValueKind == JsonValueKind.Array)
						AddCalls(f.GetValue(target) ?? Activator.CreateInstance(f.FieldType), value, root, o => f.SetValue(target, o));
					else f.SetValue(target, Convert(f.FieldType, value, root));
					return;
				}
			}
			PropertyInfo p = t.GetProperty(member, all);
			if (p == null) throw new InvalidOperationException("Prefab sets unknown member " + t.Name + "." + member);
			if (typeof(IInstantiateCopy).IsAssignableFrom(p.PropertyType) && value.ValueKind == JsonValueKind.Array)
				AddCalls(p.GetValue(target), value, root, null);
			else p.SetValue(target, Convert(p.PropertyType, value, root));
		}

		static void AddCalls(object unityEvent, JsonElement calls, GameObject root, Action<object> store)
		{
			MethodInfo add = unityEvent.GetType().GetMethod("AddPersistentListener");
			foreach (JsonElement call in calls.EnumerateArray())
			{
				bool hasArg = call.TryGetProperty("arg", out JsonElement arg);
				object argValue = !hasArg ? null : arg.ValueKind == JsonValueKind.String ? arg.GetString()
					: arg.ValueKind == JsonValueKind.Number ? (object)arg.GetSingle() : arg.ValueKind == JsonValueKind.True || arg.ValueKind == JsonValueKind.False ? (object)arg.GetBoolean() : null;
				add.Invoke(unityEvent, new object[] { Path(root, Str(call, "target")), Str(call, "method"), argValue, hasArg });
			}
			store?.Invoke(unityEvent);
		}

		static GameObject Path(GameObject root, string path)
		{
			if (path == "." || path == "") return root;
			if (path.StartsWith("res:")) return Resources.Load<GameObject>(path.Substring(4));
			Transform t = root.transform.Find(path);
			if (t == null) throw new InvalidOperationException("Prefab path not found: " + path);
			return t.gameObject;
		}

		static object Convert(Type type, JsonElement v, GameObject root)
		{
			if (v.ValueKind == JsonValueKind.Null) return null;
			if (type == typeof(string)) return v.GetString();
			if (type == typeof(bool)) return v.GetBoolean();
			if (type.IsEnum) return Enum.Parse(type, v.GetString());
			if (type.IsPrimitive) return System.Convert.ChangeType(v.GetDouble(), type);
			if (type == typeof(Vector2)) return new Vector2(F(v, "x"), F(v, "y"));
			if (type == typeof(Vector3)) return new Vector3(F(v, "x"), F(v, "y"), F(v, "z"));
			if (type == typeof(Quaternion)) return Quaternion.Euler(F(v, "x"), F(v, "y"), F(v, "z"));
			if (type == typeof(Color)) return new Color(F(v, "r"), F(v, "g"), F(v, "b"), v.TryGetProperty("a", out _) ? F(v, "a") : 1f);
			if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				var items = v.EnumerateArray().Select(x => Convert(et, x, root)).ToList();
				if (type.IsArray)
				{
					Array a = Array.CreateInstance(et, items.Count);
					for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
					return a;
				}
				var list = (IList)Activator.CreateInstance(type);
				foreach (object o in items) list.Add(o);
				return list;
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				string s = v.GetString();
				if (s.StartsWith("res:")) return Resources.Load(s.Substring(4), type);
				GameObject go = Path(root, s);
				if (type == typeof(GameObject) || type == typeof(Object)) return go;
				return go.GetComponent(type);
			}
			if (v.ValueKind == JsonValueKind.Object)
			{
				object o = Activator.CreateInstance(type);
				foreach (JsonProperty p in v.EnumerateObject()) Set(o, p.Name, p.Value, root);
				return o;
			}
			throw new InvalidOperationException("Prefab value not understood for " + type.Name);
		}
	}
}
