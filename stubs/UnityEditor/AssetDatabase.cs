// Stand-in for Unity's editor asset database: an asset is its script's public fields, written as
// JSON to its "Assets/..." path under Application.dataPath.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

namespace UnityEditor {
	public static class AssetDatabase {
		static readonly Dictionary<UnityEngine.Object, string> assets = new Dictionary<UnityEngine.Object, string>();
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

		public static void CreateAsset(UnityEngine.Object asset, string path) {
			assets[asset] = path;
			Write(asset, path);
		}

		public static void SaveAssets() {
			foreach (KeyValuePair<UnityEngine.Object, string> a in assets)
				Write(a.Key, a.Value);
		}

		static void Write(UnityEngine.Object asset, string path) {
			Dictionary<string, object> fields = new Dictionary<string, object>();
			// Unity also saves private [SerializeField] fields; this stub writes only public
			// instance fields that UnityEngine types do not declare.
			foreach (FieldInfo f in asset.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				if (f.DeclaringType.Assembly != typeof(UnityEngine.Object).Assembly)
					fields[f.Name] = f.GetValue(asset);
			File.WriteAllText(Application.dataPath + path.Substring("Assets".Length), JsonSerializer.Serialize(fields, options));
		}
	}
}
