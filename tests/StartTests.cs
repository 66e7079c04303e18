/*
 * Drives the game through Host.Run with text commands against a fresh data directory and reads
 * back the printed "path = value" lines. A second run on the same directory shows what survived in
 * PlayerPrefs.json.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartGrantsAmmoOnceAndShowsTheMenu()
	{
		string data = Host.NewDataDir();
		string first = Host.Run("frames 3\nshow Canvas\nshow Soldier", data);
		Assert.Contains("Canvas/Ammo = Ammo Count - 5", first);
		Assert.Contains("Canvas/Gold = 0", first);
		Assert.Matches(@"Canvas/Points = 0/\d+", first);
		Assert.Matches(@"Canvas/Tips = Tip: ", first);
		Assert.Contains("Soldier = Punch", first);
		string name = Regex.Match(first, @"Canvas/PlayerName = (Player\d+)").Groups[1].Value;
		Assert.NotEmpty(name);
		Assert.True(File.Exists(Path.Combine(data, "PlayerPrefs.json")));

		// Reusing the same data directory proves the starting ammo was not granted a second time
		// and the generated name was persisted.
		string second = Host.Run("show Canvas", data);
		Assert.Contains("Canvas/Ammo = Ammo Count - 5", second);
		Assert.Contains("Canvas/PlayerName = " + name, second);
	}

	[Fact]
	public void TypedPlayerNameIsCleanedCutAndSaved()
	{
		string data = Host.NewDataDir();
		string typed = Host.Run("type Canvas/PlayerName Bob the #1 Zombie Slayer!!\nshow Canvas/PlayerName", data);
		Assert.Contains("Canvas/PlayerName = Bob the 1 Zombie Slayer", typed);
		// A new run prints the saved name, which is the 14 characters "Bob the 1 Zomb". The
		// trailing newline proves nothing follows it, while the live field keeps the longer
		// cleaned text.
		Assert.Contains("Canvas/PlayerName = Bob the 1 Zomb\n", Host.Run("show Canvas/PlayerName", data).Replace("\r", ""));

		// Typing an empty name makes the game fall back to a generated "Player" plus digits name.
		Host.Run("type Canvas/PlayerName ", data);
		Assert.Matches(@"Canvas/PlayerName = Player\d+", Host.Run("show Canvas/PlayerName", data));
	}
}
