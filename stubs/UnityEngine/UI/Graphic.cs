// Stand-in for Unity UI's Graphic family (Graphic, MaskableGraphic, Text, Image, RawImage): they keep what is set on them and draw nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public abstract class Graphic : UIBehaviour {
		public Color color = Color.white;
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic {
		public string text = "";
		public Font font;
	}

	public class Image : MaskableGraphic {
		public Sprite sprite;
		Sprite overridden;
		public Sprite overrideSprite { get { return overridden != null ? overridden : sprite; } set { overridden = value; } }
	}

	public class RawImage : MaskableGraphic {
		public Texture texture;
	}
}
