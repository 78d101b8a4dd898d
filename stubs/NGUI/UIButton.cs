// Stand-in for NGUI's UIButton: a disabled button lets no touch reach its object.
using UnityEngine;

public class UIButton : MonoBehaviour {
	public bool isEnabled = true;
}
