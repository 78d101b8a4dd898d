/**
 * @brief SecurityNumber.boolKey 로 저장하는 bool.
 */
public class Xbool {
	/* MEMBERS */

	private int _value;
	private int _key;
	/* METHODS */

	public Xbool(bool value_p) {
		Set(value_p);
	}

	public bool Get() {
		return (_value == _key);
	}

	// Re-stores the value under the current boolKey.
	public void BlendValues() {
		Set(Get());
	}

	// true is the key itself, false the key + 1.
	private void Set(bool value_p) {
		_key = SecurityNumber.boolKey;
		_value = value_p ? _key : _key + 1;
	}
}
