// Test driver: runs the game's host in this process and lets a test script make the test's own
// calls into the store and ad stand-ins ("test approve-purchase", "test ready-ad RESULT"); every
// other line goes to the host as typed.
using System;
using System.IO;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

public static class Driver
{
	class Script : TextReader
	{
		readonly TextReader inner;
		public Script(TextReader inner) { this.inner = inner; }
		public override string ReadLine()
		{
			string line;
			while ((line = inner.ReadLine()) != null && line.StartsWith("test "))
			{
				string[] w = line.Split(' ');
				if (w[1] == "approve-purchase") StoreTestHooks.ApproveNextPurchase = true;
				else if (w[1] == "ready-ad") AdTestHooks.ReadyAd(Enum.Parse<ShowResult>(w[2]));
			}
			return line;
		}
	}

	public static int Main(string[] args)
	{
		Console.SetIn(new Script(Console.In));
		return Program.Main(args);
	}
}
