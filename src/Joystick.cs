using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The knob this sits on follows the finger from the press point up to radius pixels; the
/// direction is that offset divided by radius.
/// </summary>
public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler {
	public float radius = 60f;

	Vector3 startPos;
	Vector2 pressPos;
	Vector2 direction;

	void Awake() {
		startPos = transform.localPosition;
	}

	public void OnPointerDown(PointerEventData data) {
		pressPos = data.position;
	}

	public void OnDrag(PointerEventData data) {
		Vector2 offset = Vector2.ClampMagnitude(data.position - pressPos, radius);
		direction = offset / radius;
		transform.localPosition = startPos + new Vector3(offset.x, offset.y, 0f);
	}

	public void OnPointerUp(PointerEventData data) {
		ResetPosition();
	}

	public Vector2 GetDirection() {
		return direction;
	}

	public void ResetPosition() {
		direction = Vector2.zero;
		transform.localPosition = startPos;
	}
}
