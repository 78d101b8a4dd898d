// Replacement for Anti-Cheat Toolkit's ObscuredInt: an int kept XOR-scrambled with its own random key.
namespace CodeStage.AntiCheat.ObscuredTypes {
	[System.Serializable]
	public struct ObscuredInt {
		// The default struct (both 0) reads as 0.
		private int _key;
		private int _hidden;

		private ObscuredInt(int value_p) {
			_key = ObscuredKey.Next();
			_hidden = value_p ^ _key;
		}

		private int Value { get { return _hidden ^ _key; } }

		public static implicit operator ObscuredInt(int value_p) { return new ObscuredInt(value_p); }
		public static implicit operator int(ObscuredInt value_p) { return value_p.Value; }

		public static ObscuredInt operator ++(ObscuredInt value_p) { return new ObscuredInt(value_p.Value + 1); }
		public static ObscuredInt operator --(ObscuredInt value_p) { return new ObscuredInt(value_p.Value - 1); }

		public override string ToString() { return Value.ToString(); }
	}
}
