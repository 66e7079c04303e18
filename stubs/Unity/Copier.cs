// Stand-in for the Unity engine's Instantiate: deep-copies a GameObject hierarchy and its
// components' serialized fields, re-pointing references inside the copy to the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Copier
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static FieldInfo[] SerializedFields(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] fs)) return fs;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
						&& !typeof(Delegate).IsAssignableFrom(f.FieldType))
						list.Add(f);
			return fieldCache[type] = list.ToArray();
		}

		// As Unity's serializer does, a serialized list or array field is never null.
		internal static void InitSerialized(Component c)
		{
			foreach (FieldInfo f in SerializedFields(c.GetType()))
				if (f.GetValue(c) == null && (f.FieldType.IsArray || (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))))
					f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
		}

		internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				// Unity's Instantiate of a non-GameObject asset such as a ScriptableObject makes a
				// serialized deep copy. This stub's MemberwiseClone is shallow, so the clone
				// shares the original's lists, arrays and nested class instances.
				var clone = (Object)original.GetType().GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				clone.name = original.name + "(Clone)";
				return clone;
			}
			var map = new Dictionary<object, object>();
			bool suspended = Engine.suspended;
			Engine.suspended = true;
			GameObject copy;
			try
			{
				copy = CopyTree(src, map);
				Func<object, object> remap = null;
				remap = v => Remap(v, map, remap);
				foreach (var pair in map.ToList())
					if (pair.Key is Component from)
						foreach (FieldInfo f in SerializedFields(from.GetType()))
							f.SetValue(pair.Value, remap(f.GetValue(from)));
				copy.name = src.name + "(Clone)";
				Transform t = copy.transform;
				if (parent != null)
				{
					Vector3 wp = src.transform.position; Quaternion wr = src.transform.rotation;
					t.SetParent(parent, false);
					if (worldStays && position == null) { t.position = wp; t.rotation = wr; }
				}
				if (position.HasValue) t.position = position.Value;
				if (rotation.HasValue) t.rotation = rotation.Value;
			}
			finally { Engine.suspended = suspended; }
			if (!suspended) Engine.WakeAll(copy.Subtree(true));
			return original is Component c ? (Object)map[c] : copy;
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			bool assets = Engine.creatingAssets;
			Engine.creatingAssets = false;
			var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			Engine.creatingAssets = assets;
			go.tag = src.tag; go.layer = src.layer; go.activeSelfFlag = src.activeSelfFlag;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components.Skip(1))
			{
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				go.AddInternal(nc);
				map[c] = nc;
			}
			foreach (Transform child in src.transform.children)
				CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		static object Remap(object v, Dictionary<object, object> map, Func<object, object> remap)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			if (v is IInstantiateCopy ic) return ic.CopyForInstantiate(remap);
			Type t = v.GetType();
			if (t.IsValueType) return v;
			if (v is Array a)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(remap(a.GetValue(i)), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) nl.Add(remap(e));
				return nl;
			}
			if (t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null && !typeof(IEnumerable).IsAssignableFrom(t))
			{
				object n = Activator.CreateInstance(t);
				foreach (FieldInfo f in SerializedFields(t)) f.SetValue(n, remap(f.GetValue(v)));
				return n;
			}
			return v;
		}
	}
}
