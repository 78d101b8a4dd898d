// Replacement for Anti-Cheat Toolkit's key handling: random keys for values, fixed keys for pref names.
namespace CodeStage.AntiCheat {
}

namespace CodeStage.AntiCheat.ObscuredTypes {
	internal static class ObscuredKey {
		// Its own generator, so the game's seeded UnityEngine.Random is left alone.
		private static readonly System.Random _random = new System.Random();

		internal static int Next() {
			lock(_random) {
				return _random.Next(int.MinValue, int.MaxValue);
			}
		}

		// A key that stays the same for a name across runs (FNV-1a; string.GetHashCode changes per run).
		internal static int ForName(string name_p) {
			uint hash = 2166136261;
			foreach(char c in name_p ?? "") {
				hash ^= c;
				hash *= 16777619;
			}
			return (int)hash;
		}
	}
}
