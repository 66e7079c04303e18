// Stand-in for UFPS (player event handler): activities bound to OnStart_X/OnStop_X methods of registered objects, values,
// and the number keys that wield a weapon.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class vp_Activity
{
	public readonly string Name;
	public float AutoDuration;
	public bool Active { get; private set; }
	internal float StopTime;
	readonly List<KeyValuePair<object, MethodInfo[]>> m_Bound = new List<KeyValuePair<object, MethodInfo[]>>();

	public vp_Activity(string name, float autoDuration = 0f) { Name = name; AutoDuration = autoDuration; }

	internal void Bind(object target)
	{
		MethodInfo start = Find(target.GetType(), "OnStart_" + Name), stop = Find(target.GetType(), "OnStop_" + Name);
		if (start != null || stop != null) m_Bound.Add(new KeyValuePair<object, MethodInfo[]>(target, new[] { start, stop }));
	}

	internal void Unbind(object target) { m_Bound.RemoveAll(b => ReferenceEquals(b.Key, target)); }

	static MethodInfo Find(Type t, string name)
	{
		for (; t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m != null) return m;
		}
		return null;
	}

	void Send(int which)
	{
		foreach (var b in m_Bound.ToArray())
		{
			if (b.Value[which] == null || (b.Key is UnityEngine.Object o && !o)) continue;
			b.Value[which].Invoke(b.Key, null);
		}
	}

	/// <summary>
	/// No CanStart_ conditions are checked here, unlike UFPS, where bound CanStart_ methods can
	/// refuse a start, and likewise no CanStop_ ones for a stop.
	/// </summary>
	public bool TryStart(bool startIfAllowed = true)
	{
		if (Active) return false;
		if (!startIfAllowed) return true;
		Active = true;
		StopTime = Time.time + AutoDuration;
		Send(0);
		return true;
	}

	public bool TryStop(bool stopIfAllowed = true)
	{
		if (!Active) return false;
		if (!stopIfAllowed) return true;
		Active = false;
		Send(1);
		return true;
	}
}

public class vp_Value<T>
{
	T m_Value;
	readonly Func<T> m_Get;
	readonly Action<T> m_Set;
	public vp_Value(T value) { m_Value = value; }
	public vp_Value(Func<T> get, Action<T> set) { m_Get = get; m_Set = set; }
	public T Get() { return m_Get != null ? m_Get() : m_Value; }
	public void Set(T value) { if (m_Set != null) m_Set(value); else m_Value = value; }
}

public class vp_FPPlayerEventHandler : MonoBehaviour
{
	public vp_Activity Attack { get; } = new vp_Activity("Attack", 0.3f);
	public vp_Activity Reload { get; } = new vp_Activity("Reload", 1f);
	public vp_Activity Zoom { get; } = new vp_Activity("Zoom");
	public vp_Activity Dead { get; } = new vp_Activity("Dead");
	public vp_Value<bool> AllowGameplayInput { get; } = new vp_Value<bool>(true);
	// The ammo is the player's saved ammo.
	public vp_Value<int> CurrentWeaponAmmoCount { get; } = new vp_Value<int>(() => DataHolder.ExtraAmmo, v => DataHolder.ExtraAmmo = v);
	// 1-based among the weapons below this object in name order; 0 when none is wielded.
	public vp_Value<int> CurrentWeaponIndex { get { return new vp_Value<int>(GetWeaponIndex, SetWeaponIndex); } }

	vp_Activity[] Activities { get { return new[] { Attack, Reload, Zoom, Dead }; } }

	public void Register(object target)
	{
		Unregister(target);
		foreach (vp_Activity a in Activities) a.Bind(target);
	}

	public void Unregister(object target)
	{
		foreach (vp_Activity a in Activities) a.Unbind(target);
	}

	vp_FPWeapon[] Weapons()
	{
		vp_FPWeapon[] w = GetComponentsInChildren<vp_FPWeapon>(true);
		Array.Sort(w, (a, b) => string.CompareOrdinal(a.name, b.name));
		return w;
	}

	int GetWeaponIndex()
	{
		vp_FPWeapon[] w = Weapons();
		for (int i = 0; i < w.Length; i++) if (w[i].gameObject.activeSelf) return i + 1;
		return 0;
	}

	void SetWeaponIndex(int index)
	{
		vp_FPWeapon[] w = Weapons();
		for (int i = 0; i < w.Length; i++) w[i].gameObject.SetActive(i + 1 == index);
	}

	void Update()
	{
		// The number keys 1 to 4 wield that weapon, as UFPS's input does; not while dead.
		for (int i = 1; i <= 4; i++)
			if (Input.GetKeyDown(KeyCode.Alpha0 + i) && !Dead.Active) SetWeaponIndex(i);
		foreach (vp_Activity a in Activities)
			if (a.Active && a.AutoDuration > 0f && Time.time >= a.StopTime) a.TryStop();
	}
}
