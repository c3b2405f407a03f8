// Stand-in for the Unity engine: Resources. What the host adds (prefabs, sprites) by its path;
// else the text file under Application.dataPath/Resources, as a TextAsset. Not Unity's code.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> held = new Dictionary<string, Object>();
		static readonly Dictionary<string, List<Object>> folders = new Dictionary<string, List<Object>>();

		// A prefab added here leaves the scene: only its copies are in it.
		public static void Add(string path, Object o)
		{
			held[path] = o;
			string folder = path.Substring(0, path.LastIndexOf('/') + 1);
			if (!folders.ContainsKey(folder)) folders[folder] = new List<Object>();
			folders[folder].Add(o);
			if (o is GameObject g) Engine.Leave(g);
		}
		public static Object Load(string path)
		{
			if (held.TryGetValue(path, out Object o)) return o;
			string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
			string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
			return files.Length == 0 ? null : new TextAsset(File.ReadAllText(files[0]));
		}
		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> all = new List<T>();
			if (folders.TryGetValue(path, out List<Object> list)) foreach (Object o in list) if (o is T t) all.Add(t);
			return all.ToArray();
		}
	}
}
