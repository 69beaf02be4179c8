// Stand-in for Unity's Canvas, CanvasGroup and the UI layout components: they hold their settings; nothing is laid out or drawn.
using UnityEngine.EventSystems;

namespace UnityEngine {
	public class Canvas : Behaviour { }

	public class CanvasGroup : Behaviour {
		public bool interactable = true, ignoreParentGroups;
	}
}

namespace UnityEngine.UI {
	public abstract class LayoutGroup : UIBehaviour { }
	public class VerticalLayoutGroup : LayoutGroup { }
	public class ContentSizeFitter : UIBehaviour { }
}
