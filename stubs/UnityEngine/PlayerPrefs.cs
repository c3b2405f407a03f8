// Stand-in for the Unity engine: PlayerPrefs, kept in a small text file that Save writes and the
// next start reads back. The host may name another file. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VipperKart", "PlayerPrefs.txt");
		static Dictionary<string, int> ints;

		public static string path
		{
			get { return file; }
			set { file = value; ints = null; }
		}
		static Dictionary<string, int> All()
		{
			if (ints != null) return ints;
			ints = new Dictionary<string, int>();
			if (File.Exists(file))
			{
				foreach (string line in File.ReadAllLines(file))
				{
					string[] kv = line.Split('=');
					ints[kv[0]] = int.Parse(kv[1]);
				}
			}
			return ints;
		}
		public static int GetInt(string key, int defaultValue) { return All().TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { All()[key] = value; }
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> kv in All()) lines.Add(kv.Key + "=" + kv.Value);
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			File.WriteAllLines(file, lines);
		}
	}
}
