// Stand-in for Unity's Material and Shader: a material keeps its shader and the float and colour properties set on it.
using System.Collections.Generic;

namespace UnityEngine {
	public class Shader : Object {
		public static int PropertyToID(string name) { return Animator.StringToHash(name); }
	}

	public class Material : Object {
		public Shader shader;
		readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
		static readonly int colorId = Shader.PropertyToID("_Color");

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) {
			name = source.name;
			shader = source.shader;
			floats = new Dictionary<int, float>(source.floats);
			colors = new Dictionary<int, Color>(source.colors);
		}

		public Color color { get { return GetColor(colorId); } set { SetColor(colorId, value); } }

		public void SetFloat(int nameID, float value) { floats[nameID] = value; }
		public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
		public float GetFloat(int nameID) { float v; floats.TryGetValue(nameID, out v); return v; }
		public void SetColor(int nameID, Color value) { colors[nameID] = value; }
		public Color GetColor(int nameID) { Color c; return colors.TryGetValue(nameID, out c) ? c : Color.white; }
	}
}
