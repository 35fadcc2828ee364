/*
 * Reads prefs-set entries, each a name and url under RCPRoot/PrefSet, from the RCPrefsServerInfo
 * XML resource. It also loads local prefs-set text from the PrefSets resource folder and caches
 * encrypted forms of keys. Every lookup reparses the XML through LoadServerInfoDocument, and a
 * missing or unparsable resource yields an empty result. The key cache is a static dictionary
 * filled lazily by GetKeyFromLookUp through RCPCipher.Encrypt.
 */
using System;
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

namespace RemoteControlPrefs {
	public class RCPrefsUtils {
		/// <summary>
		/// Maps each plain key to its encrypted form. It is created on first use by
		/// CheckAndInitLookUp.
		/// </summary>
		static Dictionary<string, string> lookUp;
		static RCPrefsUtils () {}
		/// <summary>
		/// Scans every entry without stopping, so with duplicate names the url of the last match
		/// wins. No match gives an empty string. An entry lacking a name or url child throws.
		/// </summary>
		public static string PrefSetURLFromPrefSetName(string name) {
			string theURL = string.Empty;
			XmlDocument serverInfoDoc = LoadServerInfoDocument();
			if (serverInfoDoc == null) {
				return theURL;
			}
			XmlNodeList prefSetList = serverInfoDoc.SelectNodes("RCPRoot/PrefSet");
			foreach (XmlNode node in prefSetList) {
				string prefName = node.SelectSingleNode("name").InnerText;
				if (prefName == name) {
					theURL = node.SelectSingleNode("url").InnerText;
				}
			}
			return theURL;
		}
		/// <summary>
		/// Urls come back in document order, the same order PrefSetNames uses for names.
		/// </summary>
		public static string[] PrefSetURLs() {
			List<string> urls = new List<string>();
			XmlDocument serverInfoDoc = LoadServerInfoDocument();
			if (serverInfoDoc == null) {
				return urls.ToArray();
			}
			XmlNodeList prefSetList = serverInfoDoc.SelectNodes("RCPRoot/PrefSet");
			foreach (XmlNode node in prefSetList) {
				urls.Add( node.SelectSingleNode("url").InnerText );
			}
			return urls.ToArray();
		}
		public static string[] PrefSetNames() {
			List<string> names = new List<string>();
			XmlDocument serverInfoDoc = LoadServerInfoDocument();
			if (serverInfoDoc == null) {
				return names.ToArray();
			}
			XmlNodeList prefSetList = serverInfoDoc.SelectNodes("RCPRoot/PrefSet");
			foreach (XmlNode node in prefSetList) {
				names.Add( node.SelectSingleNode("name").InnerText );
			}
			return names.ToArray();
		}		
		/// <summary>
		/// A missing resource leaves serverInfo null, so reading its text throws. That exception,
		/// like one from malformed XML, is logged and null is returned. Empty text returns a
		/// document with no elements.
		/// </summary>
		public static XmlDocument LoadServerInfoDocument() {
			XmlDocument doc = new XmlDocument();
			try {
				TextAsset serverInfo = Resources.Load("RCPrefsServerInfo") as TextAsset;
				if (string.IsNullOrEmpty(serverInfo.text) == false) {
					doc.LoadXml(serverInfo.text);
				}
			}
			catch (Exception err) {
				Debug.LogException(err);
				return null;
			}
			return doc;
		}
		/// <summary>
		/// Returns null when no text asset exists at that path.
		/// </summary>
		public static string LoadLocalPrefs(string prefSetName) {
			var txt = Resources.Load("PrefSets/" + prefSetName) as TextAsset;
			if (txt != null) {
				return txt.text;
			}
			return null;
		}

		/// <summary>
		/// Each key is encrypted once and the result is reused, so it reflects the password active
		/// at that moment even after RCPCipher.ReloadP.
		/// </summary>
		public static string GetKeyFromLookUp(string key)
		{
			CheckAndInitLookUp();
			string encKey = null;
			if (lookUp.ContainsKey(key)) {
				encKey = lookUp[key];
			} else {
 				encKey = RCPCipher.Encrypt(key);
				lookUp.Add(key, encKey);				
			}
			return encKey;
		}
		
		/// <summary>
		/// Removing a key that is not cached does nothing.
		/// </summary>
		public static void RemoveKeyFromLookUp(string key)
		{
			CheckAndInitLookUp();
			lookUp.Remove(key);
		}

		static void CheckAndInitLookUp()
		{
			if (lookUp == null)
			{
				lookUp = new Dictionary<string, string>();
			}
		}
	}
}
