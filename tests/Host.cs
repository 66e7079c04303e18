// Runs the built host (example/) as a child process with a command script and a data folder.
using System;
using System.Diagnostics;
using System.IO;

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
