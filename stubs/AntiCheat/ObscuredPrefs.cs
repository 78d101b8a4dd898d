// Replacement for Anti-Cheat Toolkit's ObscuredPrefs: PlayerPrefs whose values are saved XOR-scrambled with a key from the pref name.
using System;
using System.Globalization;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes {
	// Save format: under the pref's own name, the text of the int (or float bits, or 0/1) XOR ForName(name).
	public static class ObscuredPrefs {
		public static bool HasKey(string key_p) {
			return PlayerPrefs.HasKey(key_p);
		}

		public static void SetInt(string key_p, int value_p) {
			Write(key_p, value_p);
		}

		public static int GetInt(string key_p) {
			return Read(key_p);
		}

		public static void SetFloat(string key_p, float value_p) {
			Write(key_p, BitConverter.SingleToInt32Bits(value_p));
		}

		public static float GetFloat(string key_p) {
			return BitConverter.Int32BitsToSingle(Read(key_p));
		}

		public static void SetBool(string key_p, bool value_p) {
			Write(key_p, value_p ? 1 : 0);
		}

		public static bool GetBool(string key_p) {
			return Read(key_p) != 0;
		}

		private static void Write(string key_p, int bits_p) {
			int scrambled = bits_p ^ ObscuredKey.ForName(key_p);
			PlayerPrefs.SetString(key_p, scrambled.ToString(CultureInfo.InvariantCulture));
		}

		// A missing or unreadable pref gives 0 (0f, false).
		private static int Read(string key_p) {
			if(!PlayerPrefs.HasKey(key_p)) {
				return 0;
			}
			int scrambled;
			if(!int.TryParse(PlayerPrefs.GetString(key_p), NumberStyles.Integer, CultureInfo.InvariantCulture, out scrambled)) {
				return 0;
			}
			return scrambled ^ ObscuredKey.ForName(key_p);
		}
	}
}
