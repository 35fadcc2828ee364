// Plays the engine's and the game's part: reads Resources/ from the folder that it runs in.
// Usage: dotnet run -- VALUE WIDTH HEIGHT
using System;
using RemoteControlPrefs;
using UnityEngine;

static class Program {
	static void Main(string[] args) {
		foreach (string name in RCPrefsUtils.PrefSetNames()) {
			Console.WriteLine("pref set " + name + ": " + RCPrefsUtils.PrefSetURLFromPrefSetName(name));
			Console.WriteLine("  local prefs:\n" + (RCPrefsUtils.LoadLocalPrefs(name) ?? "(none)").TrimEnd());
		}
		string encrypted = RCPCipher.Encrypt(args[0]);
		Console.WriteLine("encrypted: " + encrypted);
		Console.WriteLine("decrypted: " + RCPCipher.Decrypt(encrypted));
		Console.WriteLine("key: " + RCPrefsUtils.GetKeyFromLookUp(args[0]));

		Screen.width = int.Parse(args[1]);
		Screen.height = int.Parse(args[2]);
		Size size = new Size { guiTexture = new GUITexture() };
		size.Start();
		Console.WriteLine("pixelInset: " + size.guiTexture.pixelInset.width + "x" + size.guiTexture.pixelInset.height);
	}
}
