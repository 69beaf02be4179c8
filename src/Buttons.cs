using UnityEngine;

/// <summary>
/// Four arrow buttons; each button's pointer down and up (an EventTrigger) calls its method with
/// true and false. The direction holds -1, 0 or 1 per axis.
/// </summary>
public class Buttons : MonoBehaviour {
	bool left, right, up, down;

	public void Left(bool pressed) { left = pressed; }
	public void Right(bool pressed) { right = pressed; }
	public void Up(bool pressed) { up = pressed; }
	public void Down(bool pressed) { down = pressed; }

	public Vector2 GetDirection() {
		return new Vector2((right ? 1f : 0f) - (left ? 1f : 0f), (up ? 1f : 0f) - (down ? 1f : 0f));
	}

	public void ResetPosition() {
		left = right = up = down = false;
	}
}
