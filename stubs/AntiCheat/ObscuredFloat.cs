// Replacement for Anti-Cheat Toolkit's ObscuredFloat: a float whose bits are kept XOR-scrambled with its own random key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes {
	[Serializable]
	public struct ObscuredFloat {
		// The default struct (both 0) reads as the bits of 0f.
		private int _key;
		private int _hidden;

		private ObscuredFloat(float value_p) {
			_key = ObscuredKey.Next();
			_hidden = BitConverter.SingleToInt32Bits(value_p) ^ _key;
		}

		private float Value { get { return BitConverter.Int32BitsToSingle(_hidden ^ _key); } }

		public static implicit operator ObscuredFloat(float value_p) { return new ObscuredFloat(value_p); }
		public static implicit operator float(ObscuredFloat value_p) { return value_p.Value; }

		public override string ToString() { return Value.ToString(); }
	}
}
