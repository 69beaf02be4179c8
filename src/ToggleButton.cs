using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button showing onSprite or offSprite in the Image on the same object.
/// </summary>
public class ToggleButton : MonoBehaviour {
	public Sprite onSprite;
	public Sprite offSprite;

	public void SetOnState() {
		GetComponent<Image>().sprite = onSprite;
	}

	public void SetOffState() {
		GetComponent<Image>().sprite = offSprite;
	}
}
