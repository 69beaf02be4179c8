using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Touch area: the direction of the last drag step, smoothed over time; zero once released.
/// </summary>
public class SimpleTouchPad : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler {
	public float smoothing = 5f;

	Vector2 origin;
	Vector2 target;
	Vector2 direction;

	public void OnPointerDown(PointerEventData data) {
		origin = data.position;
	}

	public void OnDrag(PointerEventData data) {
		target = (data.position - origin).normalized;
		origin = data.position;
	}

	public void OnPointerUp(PointerEventData data) {
		ResetPosition();
	}

	// Unscaled time, so the map still scrolls while the game is paused.
	void Update() {
		direction = Vector2.MoveTowards(direction, target, smoothing * Time.unscaledDeltaTime);
	}

	public Vector2 GetDirection() {
		return direction;
	}

	public void ResetPosition() {
		target = Vector2.zero;
		direction = Vector2.zero;
	}
}
