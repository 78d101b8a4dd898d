/**
 * @brief SecurityNumber.key 만큼 밀어서 저장하는 int.
 */
public class Xint {
	/* MEMBERS */

	private int _value;
	private int _key;
	/* METHODS */

	public Xint(int value_p) {
		Set(value_p);
	}

	public int Get() {
		return _value - _key;
	}

	// Stored under the current key, which is remembered.
	public void Set(int value_p) {
		_key = SecurityNumber.key;
		_value = value_p + _key;
	}
}
