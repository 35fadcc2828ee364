// A plain stand-in for the Unity engine, not the engine itself: only the members
// that the game's scripts call, so that they build and run on Mono outside Unity.
using System;
using System.IO;

namespace UnityEngine {
	public class TextAsset {
		public TextAsset(string text) {
			this.text = text;
		}
		public string text { get; private set; }
	}

	public static class Resources {
		// Reads Resources/<path>.<any extension> under the current directory, or gives null.
		public static TextAsset Load(string path) {
			string dir = Path.Combine("Resources", Path.GetDirectoryName(path));
			if (!Directory.Exists(dir)) {
				return null;
			}
			string[] files = Directory.GetFiles(dir, Path.GetFileName(path) + ".*");
			return files.Length == 0 ? null : new TextAsset(File.ReadAllText(files[0]));
		}
	}

	public static class Debug {
		public static void LogWarning(object message) {
			Console.WriteLine(message);
		}
		public static void LogException(Exception exception) {
			Console.WriteLine(exception);
		}
	}

	// The screen's size, set by whatever plays the engine's part.
	public static class Screen {
		public static int width { get; set; }
		public static int height { get; set; }
	}

	public struct Rect {
		public float width;
		public float height;
	}

	public class GUITexture {
		public Rect pixelInset { get; set; }
	}

	public class MonoBehaviour {
		public GUITexture guiTexture { get; set; }
	}
}
