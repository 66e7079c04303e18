// Runs the built host (example/) as a child process with a command script and a data folder.
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public static class Host
{
	public static string NewDataDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static string Run(string commands, string dataDir, bool driver = false)
	{
		var psi = new ProcessStartInfo("dotnet", (driver ? "Driver.dll" : "Example.dll") + " --data \"" + dataDir + "\"")
		{
			WorkingDirectory = AppContext.BaseDirectory,
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
		};
		using Process p = Process.Start(psi);
		var err = p.StandardError.ReadToEndAsync();
		p.StandardInput.Write(commands.Replace("\r", "") + "\nquit\n");
		p.StandardInput.Close();
		string output = p.StandardOutput.ReadToEnd();
		p.WaitForExit(120000);
		Console.Error.Write(err.Result);
		return output;
	}
}

// Tests that run the engine in this process share its static state: they run one at a time.
[CollectionDefinition("Engine in-process", DisableParallelization = true)]
public class EngineInProcess
{
	public static void Frames(int n) { for (int i = 0; i < n; i++) EngineHost.RunFrame(); }
	public static void Wait(float s) { for (float t = 0; t < s; t += Time.Frame) EngineHost.RunFrame(); }

	// A level of the given mode, built in process in a room of the stand-in server.
	public static vp_FPPlayerEventHandler Level(int gmod)
	{
		EngineHost.SetPaths(AppContext.BaseDirectory, Host.NewDataDir());
		PhotonNetwork.LeaveRoom();
		Scenes.Register();
		PhotonNetwork.ConnectUsingSettings("1");
		Wait(0.05f);
		PhotonNetwork.CreateRoom(null, new RoomOptions { CustomRoomProperties = new ExitGames.Client.Photon.Hashtable { { "mapID", 0 }, { "gmod", gmod } } }, null);
		Wait(0.05f);
		SceneManager.LoadScene(1);
		Wait(0.05f);
		return Scenes.Player.GetComponent<vp_FPPlayerEventHandler>();
	}
}
