// Replacement for Anti-Cheat Toolkit's ObscuredBool: a bool kept as an XOR-scrambled int with its own random key.
namespace CodeStage.AntiCheat.ObscuredTypes {
	[System.Serializable]
	public struct ObscuredBool {
		// The default struct (both 0) reads as false.
		private int _key;
		private int _hidden;

		private ObscuredBool(bool value_p) {
			_key = ObscuredKey.Next();
			_hidden = (value_p ? 1 : 0) ^ _key;
		}

		private bool Value { get { return (_hidden ^ _key) != 0; } }

		public static implicit operator ObscuredBool(bool value_p) { return new ObscuredBool(value_p); }
		public static implicit operator bool(ObscuredBool value_p) { return value_p.Value; }

		public override string ToString() { return Value.ToString(); }
	}
}
