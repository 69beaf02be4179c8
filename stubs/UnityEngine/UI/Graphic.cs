// Stand-in for Unity UI's Graphic family (Graphic, MaskableGraphic, Text, Image, RawImage): they keep what is set on them and draw nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public abstract class Graphic : UIBehaviour {
		public Color color = Color.white;
		public bool raycastTarget = true;
		public Material material;
		public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic {
		public string text = "";
		public Font font;
		public int fontSize = 14;
	}

	public class Image : MaskableGraphic {
		public Sprite sprite;
		Sprite overridden;
		public Sprite overrideSprite { get { return overridden != null ? overridden : sprite; } set { overridden = value; } }
	}

	public class RawImage : MaskableGraphic {
		public Texture texture;
		public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
	}
}
