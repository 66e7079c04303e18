// The host: plays Unity's part for the game. It sets the paths, registers the scene builders,
// loads scene 0 and turns typed commands (one a line on standard input) into touches.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static int Main(string[] args)
	{
		// Invariant culture makes float.Parse read "0.5" the same way on every machine.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		int d = Array.IndexOf(args, "--data");
		// "--data x" selects x. A missing flag, or a flag with no value after it, falls back to
		// "data", resolved against the current directory.
		string data = Path.GetFullPath(d >= 0 && d + 1 < args.Length ? args[d + 1] : "data");
		EngineHost.SetPaths(AppContext.BaseDirectory, data);
		Tk2dHost.Register();
		MediaHost.Register();
		Scenes.Register();
		// Two frames run after loading the menu, so its components have started before the first
		// command.
		SceneManager.LoadScene(0);
		Frames(2);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with # are skipped. "quit" or the end of input ends
			// the loop.
			if (line.Length == 0 || line.StartsWith("#")) continue;
			if (line == "quit") break;
			// A failing command is logged and does not stop the loop. One frame still runs after
			// it.
			try { Run(line); }
			catch (Exception ex) { Debug.LogException(ex); }
			Frames(1);
		}
		EngineHost.Quit();
		return 0;
	}

	static void Frames(int n) { for (int i = 0; i < n; i++) EngineHost.RunFrame(); }

	static void Run(string line)
	{
		// Splits the verb from the rest. The array a holds the rest split on spaces, with empty
		// entries dropped.
		string[] w = line.Split(' ', 2);
		string rest = w.Length > 1 ? w[1].Trim() : "";
		string[] a = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
			case "frames": Frames(int.Parse(rest)); break;
			// Seconds are converted to frames and rounded up, so a quotient of 2.2 runs 3 frames.
			case "wait": Frames((int)Math.Ceiling(float.Parse(rest) / Time.Frame)); break;
			case "click": UIHost.Click(Find(rest)); break;
			case "type":
				string[] pt = rest.Split(' ', 2);
				// The text after the path may contain spaces. If there is no text, an empty string
				// is typed.
				UIHost.Type(Find(pt[0]), pt.Length > 1 ? pt[1] : "");
				break;
			case "drag": Drag(Find(a[0]), Find(a[1])); break;
			case "key": EngineHost.PressKey(Enum.Parse<KeyCode>(rest)); break;
			case "send":
				// When arguments are given, a matching RPC is tried first. Otherwise SendMessage
				// passes only the first number, as a float.
				if (a.Length > 2 && SendRpc(Find(a[0]), a[1], a.Skip(2).ToArray())) break;
				if (a.Length > 2) Find(a[0]).SendMessage(a[1], float.Parse(a[2]));
				else Find(a[0]).SendMessage(a[1]);
				break;
			case "remote-room": PhotonServer.AddRemoteRoom(a[0], int.Parse(a[1]), int.Parse(a[2])); break;
			case "remote-player": PhotonServer.AddRemotePlayer(rest); break;
			case "show": Show(rest); break;
			default: Console.Error.WriteLine("unknown command: " + w[0]); break;
		}
	}

	// For the host's `send PATH METHOD NUMBER...`: a [PunRPC] method of that name on the object
	// is called through its PhotonView, as a message from the network, the numbers taking the
	// method's parameter types. False when there is none (then it is a SendMessage).
	static bool SendRpc(GameObject go, string method, string[] numbers)
	{
		// Looks through every MonoBehaviour on the object, including non-public methods, for the
		// first method whose name, PunRPC attribute and parameter count all match.
		MethodInfo m = go.GetComponents<MonoBehaviour>().SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			.FirstOrDefault(x => x.Name == method && x.IsDefined(typeof(PunRPC), true) && x.GetParameters().Length == numbers.Length);
		PhotonView view = go.GetComponent<PhotonView>();
		if (m == null || view == null) return false;
		// Each number is parsed as a float and converted to its parameter's type, so "3" reaches
		// an int parameter as 3.
		view.RPC(method, PhotonTargets.All, m.GetParameters().Select((p, i) => System.Convert.ChangeType(float.Parse(numbers[i]), p.ParameterType)).ToArray());
		return true;
	}

	/// <summary>
	/// Presses at from, moves toward to in five equal steps (20%, 40% … 100%), waits one more frame
	/// and releases. Both pointer events go to from.
	/// </summary>
	static void Drag(GameObject from, GameObject to)
	{
		Vector3 start = from.transform.position, end = to.transform.position;
		EngineHost.SetMousePosition(start);
		EngineHost.SetMouseButton(0, true);
		UIHost.PointerDown(from, start);
		for (int i = 1; i <= 5; i++)
		{
			Frames(1);
			EngineHost.SetMousePosition(Vector3.Lerp(start, end, i / 5f));
		}
		Frames(1);
		EngineHost.SetMouseButton(0, false);
		UIHost.PointerUp(from, end);
	}

	/// <summary>
	/// A path lists names separated by '/'. The first segment is matched against active scene roots
	/// and each later one against active children. A "[n]" suffix picks the nth active match, and
	/// the default is 0, so "respawnPoint[1]" is the second active root with that name. A missing
	/// match throws.
	/// </summary>
	public static GameObject Find(string path)
	{
		Transform found = null;
		foreach (string part in path.Split('/'))
		{
			Match m = Regex.Match(part, @"^(.*)\[(\d+)\]$");
			string name = m.Success ? m.Groups[1].Value : part;
			int index = m.Success ? int.Parse(m.Groups[2].Value) : 0;
			var candidates = (found == null ? SceneManager.GetActiveScene().GetRootGameObjects().Select(g => g.transform) : found.Cast<Transform>())
				.Where(t => t.name == name && t.gameObject.activeSelf).ToList();
			if (index >= candidates.Count) throw new ArgumentException("no active object at " + path);
			found = candidates[index];
		}
		return found.gameObject;
	}

	static void Show(string path)
	{
		if (path.Length > 0) Show(Find(path).transform, path);
		else foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects()) if (root.activeSelf) Show(root.transform, root.name);
	}

	/// <summary>
	/// Prints each active object with its description, escaping newlines so each object stays on
	/// one line. From the second same-named sibling onward it adds "[n]", matching Find's syntax so
	/// printed paths can be given back to commands.
	/// </summary>
	static void Show(Transform t, string path)
	{
		string what = UIHost.Describe(t.gameObject);
		Console.WriteLine(what == null ? path : path + " = " + what.Replace("\n", "\\n"));
		var seen = new System.Collections.Generic.Dictionary<string, int>();
		foreach (Transform c in t)
		{
			if (!c.gameObject.activeSelf) continue;
			seen[c.name] = seen.TryGetValue(c.name, out int n) ? n + 1 : 0;
			Show(c, path + "/" + c.name + (seen[c.name] > 0 ? "[" + seen[c.name] + "]" : ""));
		}
	}
}
