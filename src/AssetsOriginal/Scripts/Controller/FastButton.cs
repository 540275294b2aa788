/*
 * Turns touches into press and release events for one on-screen button by ray-casting touches
 * against the object's box collider through a view camera. Start picks the camera (the assigned
 * one, else the nearest ancestor camera, then the tk2dCamera instance, then the main camera) and
 * adds a collider if none exists. UpdateButton is called by an owner each frame. It follows one
 * finger by id and fires ButtonDownEvent when that finger lands on or slides back onto the
 * collider. It fires ButtonUpEvent when the finger slides off, ends, is cancelled, or drops out of
 * the touch list.
 */
using UnityEngine;

public class FastButton : MonoBehaviour
{
	public delegate void ButtonHandlerDelegate(FastButton source);

	public Camera viewCamera;
	BoxCollider buttonCollider;
	/// <summary>
	/// Id of the finger that owns the button; -1 means no finger is being tracked.
	/// </summary>
	int touchId = -1;
	/// <summary>
	/// True while the owned finger is over the collider, so a move only fires an event when it
	/// crosses the edge.
	/// </summary>
	bool stationary = true;
	bool pressed;

	public event ButtonHandlerDelegate ButtonDownEvent;
	public event ButtonHandlerDelegate ButtonUpEvent;

	void OnEnable()
	{
		// Every enable raises ButtonUpEvent to subscribers already attached, so a listener never
		// stays stuck in a pressed state.
		SetPressed(false);
		touchId = -1;
		stationary = false;
	}

	void Start()
	{
		if (viewCamera == null) {
			Transform trans = transform;
			while (trans && !trans.GetComponent<Camera>()) {
				trans = trans.parent;
			}

			if (trans && trans.GetComponent<Camera>()) {
				viewCamera = trans.GetComponent<Camera>();
			}

			if (viewCamera == null && tk2dCamera.Instance) {
				viewCamera = tk2dCamera.Instance.GetComponent<Camera>();
			}

			if (viewCamera == null) {
				viewCamera = Camera.main;
			}
		}

		buttonCollider = GetComponent<BoxCollider>();
		if (buttonCollider == null) {
			// A new collider keeps its default size apart from a thin 0.2 depth along z.
			buttonCollider = gameObject.AddComponent<BoxCollider>();
			Vector3 size = buttonCollider.size;
			size.z = 0.2f;
			buttonCollider.size = size;
		}
	}

	void SetPressed(bool flag)
	{
		pressed = flag;
		if (pressed) {
			if (ButtonDownEvent != null) {
				ButtonDownEvent(this);
			}
		}
		else {
			if (ButtonUpEvent != null) {
				ButtonUpEvent(this);
			}
		}
	}

	public void UpdateButton()
	{
		if (enabled == true && Input.multiTouchEnabled) {
			// Starts true only when a finger is owned and is cleared once that finger is found; if
			// the finger has vanished without an Ended phase, the button is released below.
			bool unhandledTouch = !(touchId == -1);
			for (int i = 0; i < Input.touchCount; i++) {
				Touch touch = Input.GetTouch(i);

				// Only a new touch can capture the button, and only while no finger is owned, so a
				// second finger on a held button is ignored.
				if (touch.phase == TouchPhase.Began && touchId == -1) {
					Ray ray = viewCamera.ScreenPointToRay(touch.position);
					RaycastHit info;
					if (buttonCollider.Raycast(ray, out info, 100000000.0f)) {
						stationary = true;
						SetPressed(true);
						touchId = touch.fingerId;
					}
				}
				else if (touchId == touch.fingerId && touch.phase == TouchPhase.Moved) {
					Ray ray = viewCamera.ScreenPointToRay(touch.position);
					RaycastHit info;
					if (buttonCollider.Raycast(ray, out info, 100000000.0f)) {
						if (!stationary) {
							SetPressed(true);
						}
						stationary = true;
					}
					else {
						// Sliding off releases once; sliding back on presses again (see above).
						if (stationary) {
							SetPressed(false);
						}
						stationary = false;
					}
				}
				else if (touchId == touch.fingerId) {
					if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
						stationary = false;
						SetPressed(false);
						touchId = -1;
						unhandledTouch = false;
					}
				}

				if (touchId == touch.fingerId) {
					unhandledTouch = false;
				}
			}

			if (unhandledTouch) {
				SetPressed(false);
				touchId = -1;
			}
		}
	}
}
