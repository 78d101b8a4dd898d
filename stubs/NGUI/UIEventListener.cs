// Stand-in for NGUI's UIEventListener: the click and press handlers of one object.
using UnityEngine;

public class UIEventListener : MonoBehaviour {
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	// The object's listener, added if it has none yet.
	public static UIEventListener Get(GameObject go_p) {
		UIEventListener listener = go_p.GetComponent<UIEventListener>();
		if(listener == null) {
			listener = go_p.AddComponent<UIEventListener>();
		}
		return listener;
	}
}
