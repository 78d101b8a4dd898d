/*
 * Runs a helper that is active for a limited time. StartActive shows it and sets an end time,
 * Update kills it when that time passes, and Die plays an effect and hides it two seconds later.
 * While alive it mirrors the player's facing; a BOXER plays throw sounds on set animation frames
 * and a GLASSER fires bullets on a timer. Enemy reads its type, IsActive and IsDie.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

/**
 * @brief 필드의 동료 오브젝트.
 */
public class Friend : FieldObject {
	/* STATIC MEMBERS */
	public enum TYPE {
		TANKER = 0,
		WEAKER = 1,
		GLASSER = 2,
		BOXER = 3,
	}
	
	/* MEMBERS */

	public TYPE type;
	
	// 해킹 방지를 위한 옵스큐어드 변수
	private ObscuredBool _isActive;
	private ObscuredBool _isDie;
	private ObscuredFloat _timeEnd;
	
	// 이펙트
	public GameObject effBody;
	public tk2dSpriteAnimator eff;
	
	private Color _colorWhite = new Color(1.0f, 1.0f, 1.0f, 1.0f);

	private bool _isFireable;
	// 발사 시도 주기
	private float _timeFireDelaySec;
	private float _timeNextFire;
	
	private int _lastSoundFrame;
	
	private Vector3 _tmpVec = new Vector3(0, 0, 0);
	/* METHODS */
	
	private void Start() {
		ani.Sprite.color = _colorWhite;
		// Hides the effect object whenever an effect clip finishes, after both appearing and
		// dying.
		eff.AnimationCompleted += OnEffAniCompleted;
		
		Init();
	}
	
	private void OnEffAniCompleted(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
		effBody.SetActive(false);
	}
	
	/// <summary>
	/// Only GLASSER fires, every 2 seconds; other types keep _isFireable false.
	/// </summary>
	public void Init() {
		_isFireable = false;
		switch(type) {
			case TYPE.GLASSER:
				_isFireable = true;
				_timeFireDelaySec = 2.0f;
			break;
		}
	}

	public bool IsActive() {
		return _isActive;
	}
	
	public bool IsDie() {
		return _isDie;
	}

	public void StartActive(float time_p) {
		_timeEnd = Time.time + time_p;
		
		// Toggling the object off and on restarts it, and deactivating also stops any coroutine
		// still running, such as a pending DieProcess.
		gameObject.SetActive(false);
		gameObject.SetActive(true);
		
		_isActive = true;
		_isDie = false;
		
		effBody.SetActive(true);
		
		aniBody.SetActive(true);
		SetAni("walk");
		eff.Play("appear_zombie");
		AudioManager.PlaySound(AudioManager.SOUND.SMOKE_BOOM);
	}

	public void StopActive() {
		gameObject.SetActive(false);
		_isActive = false;
		_isDie = true;
	}
	
	/// <summary>
	/// Marks the friend dead at once, so Update stops its loop and enemies ignore it; StopActive
	/// follows 2 seconds later.
	/// </summary>
	public void Die() {
		_isDie = true;
		
		effBody.SetActive(true);
		eff.Play("die_zombie");
		aniBody.SetActive(false);
		
		StartCoroutine(DieProcess());
		
		SetSpeed(0.0f);
	}
	
	private IEnumerator DieProcess() {
		yield return new WaitForSeconds(2.0f);
		StopActive();
	}

	// 주기적으로 방향 조절 해주기
	private void Update() {
		CheckDamageEffect();
		
		// 루프
		if(IsDie() == false) {
			if(_timeEnd < Time.time) {
				Die();
			}
			
			if(type == TYPE.BOXER) {
				// Plays a throw sound once on entering frame 6 or 13; _lastSoundFrame stops
				// repeats while the frame stays the same.
				switch(ani.CurrentFrame) {
					case 6:
					case 13:
						if(_lastSoundFrame != ani.CurrentFrame) {
							_lastSoundFrame = ani.CurrentFrame;
							AudioManager.PlaySound(AudioManager.SOUND.THROW);
						}
					break;
				}
			}
			
			// 발사 루틴
			if(_isFireable && _timeNextFire < Time.time) {
				// _timeNextFire starts at 0, so a GLASSER fires on its first live Update and then
				// once per _timeFireDelaySec.
				_timeNextFire = Time.time + _timeFireDelaySec;
				
				_tmpVec.x = gameObject.transform.localPosition.x;
				_tmpVec.y = gameObject.transform.localPosition.y + 0.5f;
				_tmpVec.z = gameObject.transform.localPosition.z;
				// The bullet starts half a unit above the friend and travels in its facing
				// direction.
				GamePlay.instance.NewBullet("glasser", GetDir(), _tmpVec, this);
			}
			
			// Keeps the friend facing the same way as the player.
			if(GetDir() != GamePlay.instance.player.GetDir()) {
				SetDir(GamePlay.instance.player.GetDir());
			}
		}
	}
}
