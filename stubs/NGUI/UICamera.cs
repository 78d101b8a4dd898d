// Stand-in for NGUI's UICamera: the UI camera and the touches the host sends to objects.
using UnityEngine;

public class UICamera : MonoBehaviour {
	public static Camera currentCamera;
	public static Vector2 lastTouchPosition;

	private void Awake() {
		currentCamera = GetComponent<Camera>();
	}

	// Touch down on an object at a screen position.
	public static void Press(GameObject go_p, Vector2 pos_p) {
		lastTouchPosition = pos_p;
		UIEventListener listener = Reachable(go_p);
		if(listener != null && listener.onPress != null) {
			listener.onPress(go_p, true);
		}
	}

	// Touch up on an object.
	public static void Release(GameObject go_p) {
		UIEventListener listener = Reachable(go_p);
		if(listener != null && listener.onPress != null) {
			listener.onPress(go_p, false);
		}
	}

	// A tap, in NGUI's order: press, release, then click.
	public static void Click(GameObject go_p) {
		if(go_p == null) {
			return;
		}
		Press(go_p, lastTouchPosition);
		Release(go_p);
		UIEventListener listener = Reachable(go_p);
		if(listener != null && listener.onClick != null) {
			listener.onClick(go_p);
		}
	}

	// The object's listener, or null when nothing may reach it: inactive, or a disabled button.
	private static UIEventListener Reachable(GameObject go_p) {
		if(go_p == null || !go_p.activeInHierarchy) {
			return null;
		}
		UIButton button = go_p.GetComponent<UIButton>();
		if(button != null && !button.isEnabled) {
			return null;
		}
		return go_p.GetComponent<UIEventListener>();
	}
}
