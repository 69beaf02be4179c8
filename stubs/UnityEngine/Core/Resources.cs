// Stand-in for Unity's Resources, TextAsset and ScriptableObject: Resources.Load reads text assets
// from the Resources folder under Application.dataPath (src/Resources).
using System;
using System.IO;
using System.Text;

namespace UnityEngine {
	public class TextAsset : Object {
		readonly byte[] data;
		internal TextAsset(byte[] bytes) { data = bytes; }
		public string text { get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }
		public override string ToString() { return text; }
	}

	public class ScriptableObject : Object {
		public static ScriptableObject CreateInstance(Type type) {
			var o = (ScriptableObject)Activator.CreateInstance(type, true);
			o.name = "";
			Host.Send(o, "Awake");
			Host.Send(o, "OnEnable");
			return o;
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	public static class Resources {
		static readonly string[] textKinds = { ".txt", ".xml", ".bytes", ".json", ".csv", ".html", ".htm", ".yaml" };

		public static Object Load(string path, Type systemTypeInstance) {
			// Only text assets load here and other types give null, whereas Unity also loads
			// prefabs, textures and other assets.
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
			foreach (string ext in textKinds) {
				string file = Path.Combine(Application.dataPath, "Resources", path + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(path) };
			}
			return null;
		}
	}
}
