using UnityEngine;
using System.Collections;

/**
 * @brief 플레이어 좀비.
 */
public class GamePlayer : FieldObject {
	/* STATIC MEMBERS */
	private const float ENERGY_MAX = 100.0f;
	private const float RAGE_MAX = 100.0f;
	private const float RAGE_SEC = 5.0f;
	private const float LAST_RAGE_SEC = 10.0f;
	private const float HUNGER_PER_SEC = 4.0f;

	/* MEMBERS */

	private float _energy;
	private float _rage;
	private bool _isDie;

	// 분노
	private bool _isRage;
	private bool _isSpecialRage;
	private bool _isLastRage;
	private float _rageSec;
	private float _timeRageEnd;


	private float _targetSpeed;
	/* METHODS */

	private void Start() {
		// GamePlay updates the player a frame before Init, so energy starts full here.
		_energy = GetEnergyMax();
		ani.AnimationCompleted += OnAniCompleted;
	}

	private void OnAniCompleted(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
		// Only eat, damage and die play once; after eat or damage it walks again.
		if(_isDie == false) {
			SetAni("walk", GetSpeed());
		}
	}

	public void Init() {
		_energy = GetEnergyMax();
		_rage = 0.0f;
		_isRage = false;
		_isSpecialRage = false;
		_isLastRage = false;
		_isDie = false;

		SetDir(1);
		SetSpeed(GetTargetSpeed());
		SetAni("walk");
	}

	private void Update() {
		CheckDamageEffect();
	}

	public bool IsDie() {
		return _isDie;
	}

	// A negative speed is a knockback.
	public bool IsControllable() {
		return (_isDie == false && GetSpeed() >= 0.0f);
	}

	private float GetEnergyMax() {
		// A worn costume adds 10.
		if(PlayerInfo.instance.equip >= 0) {
			return ENERGY_MAX + PlayerInfo.instance.health + 10.0f;
		}
		return ENERGY_MAX + PlayerInfo.instance.health;
	}

	// Base speed, twice that in rage.
	private float GetTargetSpeed() {
		float speed = 1.0f + PlayerInfo.instance.speed + PlayerInfo.GetSpeedBonusByMobilityLevel();
		if(_isRage) {
			speed *= 2.0f;
		}
		return speed;
	}

	public void RevisionSpeed() {
		_targetSpeed = GetTargetSpeed();

		if(GetSpeed() < 0.0f) {
			SetSpeedUpHigh();

			// Knockback over: the held control sets the direction again.
			if(GetSpeed() >= 0.0f) {
				if(UIPlay.instance.isPushScreen) GamePlay.GoLeft();
				else GamePlay.GoRight();
			}
		}
		else if(GetSpeed() < _targetSpeed) {
			SetSpeedUp();
			// Snaps to the target instead of passing it.
			if(GetSpeed() > _targetSpeed) SetSpeed(_targetSpeed);
		}
		else if(GetSpeed() > _targetSpeed) {
			SetSpeedDown();
			if(GetSpeed() < _targetSpeed) SetSpeed(_targetSpeed);
		}

		// Walk pace follows the speed; eat and damage are left to finish.
		if(ani.CurrentClip != null && ani.CurrentClip.name == "walk") {
			SetAni("walk", GetSpeed());
		}
		GamePlay.instance.SetFriendsWalkAnimation(GetSpeed());
	}

	// 허기
	public void DamageUseDPS() {
		if(_isRage == false) {
			_energy = Mathf.Max(_energy - (HUNGER_PER_SEC * Time.deltaTime), 0.0f);
		}
	}

	public void CheckStatus() {
		if(_isRage) {
			// The bar drains over the rage time.
			if(_timeRageEnd < Time.time) {
				SetRageMode(false);
			}
			else {
				_rage = RAGE_MAX * (_timeRageEnd - Time.time) / _rageSec;
			}
		}
		else if(_energy <= 0.0f) {
			// One last rage per empty energy; still empty when it ends means death.
			if(_isLastRage == false && PlayerInfo.GetAbility(PlayerInfo.ABILITY_LASTRAGE) > 0) {
				PlayerInfo.SetAbilityMinusOne(PlayerInfo.ABILITY_LASTRAGE);
				_isLastRage = true;
				StartRage(LAST_RAGE_SEC);
			}
			else {
				Die();
			}
		}
		else {
			_isLastRage = false;
		}
	}

	private void Die() {
		_isDie = true;

		SetAni("die");
		SetSpeed(0.0f);

		StartCoroutine(DieProcess());
	}

	private IEnumerator DieProcess() {
		yield return new WaitForSeconds(1.0f);
		// Counted here, not in Die: home from the options popup in this second counts the play itself.
		PlayerInfo.SaveAllLocalDatasAndPlayNumPlus();
		GamePlay.instance.GameOver();
	}

	public float GetEnergyValue() {
		return _energy / GetEnergyMax();
	}

	// Exactly 1 when rage is full.
	public float GetRageValue() {
		return _rage / RAGE_MAX;
	}

	public void SetRage(float rage_p) {
		_rage = rage_p;
	}

	public void SetRageMode(bool on_p, bool isFirstGen = false) {
		if(on_p) {
			StartRage(RAGE_SEC + PlayerInfo.instance.rageSec);
			_isSpecialRage = isFirstGen;
		}
		else {
			_isRage = false;
			_isSpecialRage = false;
			_rage = 0.0f;
			GamePlay.instance.SetRageEffect(false);
		}
	}

	private void StartRage(float sec_p) {
		_isRage = true;
		_rageSec = sec_p;
		_timeRageEnd = Time.time + sec_p;
		GamePlay.instance.SetRageEffect(true);
	}

	public bool GetIsRage() {
		return _isRage;
	}

	// Rage started by the start dash.
	public bool GetIsSpecialRage() {
		return _isSpecialRage;
	}

	public void EatMan(Enemy enemy_p) {
		_energy = Mathf.Min(_energy + 10.0f, GetEnergyMax());
		_rage = Mathf.Min(_rage + 10.0f, RAGE_MAX);
		SetAni("eat");
	}

	public void Damage(float damage_p, float speed_p) {
		if(_isRage == false) {
			_energy = Mathf.Max(_energy - damage_p, 0.0f);
		}
		SetSpeed(speed_p);
	}
}
