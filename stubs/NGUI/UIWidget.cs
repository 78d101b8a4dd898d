// Stand-in for NGUI's UIWidget: the base of the drawn UI pieces, with a colour and a size.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = new Color(1f, 1f, 1f, 1f);

	// Kept in serialized fields so a cloned widget keeps its size.
	[SerializeField] private int _width = 100;
	[SerializeField] private int _height = 100;

	public virtual int width {
		get { return _width; }
		set { _width = value; }
	}

	public virtual int height {
		get { return _height; }
		set { _height = value; }
	}

	// Nothing to fit here: there are no textures.
	public void MakePixelPerfect() {
	}
}
