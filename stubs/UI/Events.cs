// Stand-in for Unity's UnityEngine.Events: UnityEvent with runtime listeners and persistent calls (invoked by reflection).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public object argument;
		public bool hasArgument;
	}

	public abstract class UnityEventBase : IInstantiateCopy
	{
		public List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
		protected List<Delegate> calls = new List<Delegate>();

		public void AddPersistentListener(Object target, string method, object arg, bool hasArg)
		{
			m_PersistentCalls.Add(new PersistentCall { target = target, methodName = method, argument = arg, hasArgument = hasArg });
		}
		public int GetPersistentEventCount() { return m_PersistentCalls.Count; }
		public void RemoveAllListeners() { calls.Clear(); }
		protected void Add(Delegate d) { calls.Add(d); }
		protected void Remove(Delegate d) { calls.RemoveAll(c => c.Equals(d)); }

		public object CopyForInstantiate(Func<object, object> remap)
		{
			var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (PersistentCall p in m_PersistentCalls)
				copy.AddPersistentListener(remap(p.target) as Object, p.methodName, remap(p.argument), p.hasArgument);
			return copy;
		}

		// Persistent calls first, then a snapshot of the runtime listeners (a listener may remove itself).
		protected Delegate[] Begin(params object[] args)
		{
			foreach (PersistentCall p in m_PersistentCalls.ToArray())
			{
				if (!p.target) continue;
				object[] a = p.hasArgument ? new[] { p.argument } : args;
				bool done = Call(p.target, p.methodName, a);
				// A GameObject target that lacks the method falls back to its components, and each
				// component with a match is called, while Unity binds a persistent call to the one
				// object it names.
				if (!done && p.target is GameObject g)
					foreach (Component c in g.GetComponents<Component>()) done |= Call(c, p.methodName, a);
				if (!done) Debug.LogWarning("UnityEvent: no method " + p.methodName + " on " + p.target.name);
			}
			return calls.ToArray();
		}

		// SendMessage-like: the method of that name taking the call's argument, else one taking none.
		static bool Call(object target, string name, object[] args)
		{
			MethodInfo best = null;
			for (Type t = target.GetType(); t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethod)
					{
						int n = m.GetParameters().Length;
						if (n == args.Length && (best == null || best.GetParameters().Length != n)) best = m;
						else if (n == 0 && best == null) best = m;
					}
			if (best == null) return false;
			ParameterInfo[] ps = best.GetParameters();
			var a = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++) a[i] = Convert(args[i], ps[i].ParameterType);
			best.Invoke(target, BindingFlags.DoNotWrapExceptions, null, a, null);
			return true;
		}

		static object Convert(object v, Type t)
		{
			if (v == null || t.IsInstanceOfType(v)) return v;
			if (t.IsEnum) return v is string s ? Enum.Parse(t, s) : Enum.ToObject(t, v);
			return System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { foreach (UnityAction a in Begin()) a(); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Begin(new object[] { arg0 })) a(arg0); }
	}
}
