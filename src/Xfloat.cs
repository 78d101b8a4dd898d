using System;

/**
 * @brief SecurityNumber.key 만큼 밀어서 저장하는 float.
 */
public class Xfloat {
	/* MEMBERS */

	private int _value;
	private int _key;
	/* METHODS */

	public Xfloat(float value_p) {
		Set(value_p);
	}

	public float Get() {
		return BitConverter.Int32BitsToSingle(_value - _key);
	}

	// The float's bits are offset, so the value comes back exactly.
	public void Set(float value_p) {
		_key = SecurityNumber.key;
		_value = BitConverter.SingleToInt32Bits(value_p) + _key;
	}
}
