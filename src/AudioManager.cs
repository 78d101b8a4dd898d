using UnityEngine;

/**
 * @brief 배경음과 효과음. Play 씬에 있고, 음소거 설정은 PlayerPrefs에 둔다.
 */
public class AudioManager : MonoBehaviour {
	/* STATIC MEMBERS */
	public static AudioManager instance;

	// Clips load from Resources "Sounds/<name>".
	public enum SOUND {
		NOTHING,
		BITE,
		CHAINSAW_GO,
		CHAINSAW_READY,
		DIE_JASON,
		ENEMY_BLOCK,
		GUNRELOAD,
		GUNSHOT,
		JINGLE,
		MAN_DIE,
		PUNCH,
		SCARY0,
		SCARY1,
		SHOUT,
		SMASH,
		SMOKE_BOOM,
		SWING,
		THROW,
	}

	public enum BGM {
		BGM0,
	}

	private const string KEY_MUTE_BGM = "MUTE_BGM";
	private const string KEY_MUTE_SOUND = "MUTE_SOUND";

	/* MEMBERS */

	public AudioSource bgm;
	public AudioSource sound;
	/* METHODS */

	private void Awake() {
		instance = this;
	}

	// The statics do nothing without an instance (Title has none).
	public static void PlaySound(SOUND sound_p) {
		if(sound_p == SOUND.NOTHING || GetMuteSound() || instance == null) {
			return;
		}
		instance.sound.PlayOneShot(Resources.Load("Sounds/" + sound_p, typeof(AudioClip)) as AudioClip);
	}

	public static void PlayBGM(BGM bgm_p) {
		if(GetMuteBgm() || instance == null) {
			return;
		}
		instance.bgm.clip = Resources.Load("Sounds/" + bgm_p, typeof(AudioClip)) as AudioClip;
		instance.bgm.loop = true;
		instance.bgm.Play();
	}

	public static void StopBGM_immediate() {
		if(instance != null) {
			instance.bgm.Stop();
		}
	}

	// Muting stops the music, unmuting plays it again.
	public static void SetMuteBgm(bool isMute_p) {
		PlayerPrefs.SetInt(KEY_MUTE_BGM, isMute_p ? 1 : 0);
		if(isMute_p) {
			StopBGM_immediate();
		}
		else {
			PlayBGM(BGM.BGM0);
		}
	}

	public static void SetMuteSound(bool isMute_p) {
		PlayerPrefs.SetInt(KEY_MUTE_SOUND, isMute_p ? 1 : 0);
	}

	public static bool GetMuteBgm() {
		return (PlayerPrefs.GetInt(KEY_MUTE_BGM, 0) == 1);
	}

	public static bool GetMuteSound() {
		return (PlayerPrefs.GetInt(KEY_MUTE_SOUND, 0) == 1);
	}
}
