/*
 * Tests the cipher, reading pref sets from Resources, the key lookup cache and the way Size
 * stretches a GUITexture to fill the screen. The constructor gives each test a fresh working
 * directory and reloads the cipher password, so files and cached state from one test do not carry
 * into the next.
 */
using System;
using System.IO;
using RemoteControlPrefs;
using UnityEngine;
using Xunit;

// The cipher and the key lookup keep static state and read ./Resources.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Tests {
	public Tests() {
		// Each test starts in a new, empty temp folder as its current directory, so there is no
		// Resources folder until the test writes one.
		Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
		// Reloading after the directory change drops any password that an earlier test cached.
		RCPCipher.ReloadP();
	}

	static void Write(string path, string text) {
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, text);
	}

	/// <summary>
	/// Holds two pref sets, and the assertions below expect names and URLs back in this order.
	/// </summary>
	const string ServerInfo = "<RCPRoot><PrefSet><name>Easy</name><url>http://localhost/easy</url></PrefSet><PrefSet><name>Hard</name><url>http://localhost/hard</url></PrefSet></RCPRoot>";

	[Fact]
	public void EncryptThenDecryptWithDefaultPassword() {
		string enc = RCPCipher.Encrypt("a value with spaces");
		Assert.NotEqual("a value with spaces", enc);
		Assert.Equal("a value with spaces", RCPCipher.Decrypt(enc));
		Assert.Equal("x^2 + y", RCPCipher.Decrypt(RCPCipher.Encrypt("x^2 + y")));
		// Encrypted before carets were kept: stored values and keys read the same.
		Assert.Equal("u5Svbt1rL/nFXJrV0GX0io1xjeO3vM5zDXzlb7mfCoM=", RCPCipher.Encrypt("hello world"));
	}

	[Fact]
	public void PasswordFromResourceAfterReload() {
		string underDefault = RCPCipher.Encrypt("secret value");
		Write("Resources/RCPrefsDataP.txt", "*!RCPU!*game\npass*!RCPU!*\n");
		Assert.Equal("gamepass", RCPCipher.EditorP());
		// Writing the file does not change Encrypt, because the password stays cached until
		// ReloadP.
		Assert.Equal(underDefault, RCPCipher.Encrypt("secret value"));
		RCPCipher.ReloadP();
		Assert.Equal(RCPCipher.EncryptString("secret value", "gamepass"), RCPCipher.Encrypt("secret value"));
		// A value encrypted under the old password decrypts to null after the reload, without
		// throwing.
		Assert.Null(RCPCipher.Decrypt(underDefault));
	}

	[Fact]
	public void EncryptInternalRoundTrip() {
		Assert.Equal("internal value", RCPCipher.DecryptInternal(RCPCipher.EncryptInternal("internal value")));
	}

	[Fact]
	public void EncryptStringAndIsEncryptedString() {
		string enc = RCPCipher.EncryptString("the value", "pw");
		Assert.Equal("the value", RCPCipher.DecryptString(enc, "pw"));
		Assert.Null(RCPCipher.DecryptString("not base64!", "pw"));
		Assert.True(RCPCipher.IsEncryptedString(RCPCipher.Encrypt("the value")));
		Assert.False(RCPCipher.IsEncryptedString("not base64!"));
		// A value made with "pw" does not count as encrypted, while one made by Encrypt does.
		Assert.False(RCPCipher.IsEncryptedString(enc));
	}

	[Fact]
	public void PrefSetNamesAndURLs() {
		Assert.Empty(RCPrefsUtils.PrefSetNames());
		Assert.Empty(RCPrefsUtils.PrefSetURLs());
		Write("Resources/RCPrefsServerInfo.xml", ServerInfo);
		Assert.Equal(new[] { "Easy", "Hard" }, RCPrefsUtils.PrefSetNames());
		Assert.Equal(new[] { "http://localhost/easy", "http://localhost/hard" }, RCPrefsUtils.PrefSetURLs());
		Assert.Equal("http://localhost/hard", RCPrefsUtils.PrefSetURLFromPrefSetName("Hard"));
		// An unknown name gives an empty string, not null.
		Assert.Equal(string.Empty, RCPrefsUtils.PrefSetURLFromPrefSetName("Unknown"));
	}

	[Fact]
	public void LoadLocalPrefs() {
		Write("Resources/PrefSets/Easy.txt", "lives=5");
		Assert.Equal("lives=5", RCPrefsUtils.LoadLocalPrefs("Easy"));
		// A name with no file under Resources/PrefSets gives null.
		Assert.Null(RCPrefsUtils.LoadLocalPrefs("Hard"));
	}

	[Fact]
	public void KeyLookUpKeepsKeyUntilRemoved() {
		string enc = RCPrefsUtils.GetKeyFromLookUp("lookUpKey");
		Assert.Equal(RCPCipher.Encrypt("lookUpKey"), enc);
		Write("Resources/RCPrefsDataP.txt", "otherpass");
		RCPCipher.ReloadP();
		// The lookup keeps the key it first encrypted, so a new password has no effect until
		// RemoveKeyFromLookUp.
		Assert.Equal(enc, RCPrefsUtils.GetKeyFromLookUp("lookUpKey"));
		RCPrefsUtils.RemoveKeyFromLookUp("lookUpKey");
		Assert.Equal(RCPCipher.EncryptString("lookUpKey", "otherpass"), RCPrefsUtils.GetKeyFromLookUp("lookUpKey"));
	}

	[Fact]
	public void SizeStretchesGUITextureToScreen() {
		Screen.width = 800;
		Screen.height = 600;
		Size size = new Size { guiTexture = new GUITexture() };
		// Start copies the screen size into pixelInset, so 800 by 600 here gives an inset of 800
		// by 600.
		size.Start();
		Assert.Equal(800f, size.guiTexture.pixelInset.width);
		Assert.Equal(600f, size.guiTexture.pixelInset.height);
	}
}
