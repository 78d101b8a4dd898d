/*
 * Drives one enemy on the field: Init picks per-type stats and a sprite set, and AI, called from
 * outside, moves it through idle, walk, attack, defense and dying states held in status. Each AI
 * call first measures the distance to the player and to every friend. It then resolves being
 * bitten or punched, advances an attack in progress, starts a new one, flees, or re-rolls its
 * wandering. Attacks run on timestamps set by Attack and read by AttackAI_Hit. Die rolls drops and
 * score, and DieProcess hands the enemy back to GamePlay after one second. Movement, facing and
 * animation go through FieldObject.
 */
using UnityEngine;
using System.Collections;

/**
 * @brief 적 에너미 오브젝트.
 */
public class Enemy : FieldObject {
	/* STATIC MEMBERS */
	public const int BATMAN0	= 0;
	/// <summary>
	/// Type codes index baseAnimations in SetBaseAnimation and pick stats in UpdateCharacterDatas;
	/// SANTA_ONLY_ANIMATION is used only as an alternate sprite slot for OLDMAN.
	/// </summary>
	public const int MAN0		= 1;
	public const int MONK		= 2;
	public const int SOLDIER	= 3;
	public const int MAN1		= 4;
	public const int BATMAN1	= 5;
	public const int BADMAN		= 6;
	public const int OLDMAN		= 7;
	public const int JASON		= 8;
	public const int SANTA_ONLY_ANIMATION = 9;

	/* ENUMS */
	enum STATUS {
		/// <summary>
		/// IsDie treats DYING and DIE alike; DEFENSE lasts until the knockback speed climbs back to
		/// zero in AI.
		/// </summary>
		IDLE = 0,
		WALK = 1,
		ATTACK_READY = 2,
		ATTACK_GO = 3,
		DYING = 4,
		DIE = 5,
		DEFENSE = 6,
	};
	
	/* 
	 * MEMBERS 
	 */
	// 상태
	private STATUS status;

	// 기본이동속도
	private float _baseSpeed;
	
	// 데미지에 사용되는 에니메이션
	public tk2dSpriteAnimator[] baseAnimations;

	// 이모티콘
	public Emoticon emoticon;

	// 특수레벨 설정
	private int _level;

	// 공격가능한 레벨
	private int _attackableLevel;

	// 타입
	private int _type;

	// 공격시작시간
	private float _timeAttackStart;

	// 공격타격시간
	private float _timeAttackDamage;

	// 공격종료시간
	private float _timeAttackEnd;

	// 방어종료시간
	private float _timeDefenseEnd;

	// 공격대기시간
	private float _reloadSec;
	/// <summary>
	/// Absolute Time.time after which IsAttackable allows another attack, set to the attack's end
	/// time plus _reloadSec.
	/// </summary>
	private float _attackableSec;
	/// <summary>
	/// Seconds from Attack to the swing for the first combo step; _attackEndSec is measured from
	/// the same start, so it covers ready time plus swing time.
	/// </summary>
	private float _attackReadySec;
	private float _attackEndSec;

	/// <summary>
	/// A player, or any living friend, closer than _attackStartDistance triggers an attack;
	/// _attackRange is the distance within which a swing frame actually hurts the player.
	/// </summary>
	private float _attackStartDistance;
	private float _attackRange;

	/// <summary>
	/// These are set only in the default stats branch, so only non-attacking types get a nonzero
	/// flee distance; AI reads only _scaryDistance.
	/// </summary>
	private float _alertDistance;
	private float _scaryDistance;

	private float _speedAttack;
	private float _speedMove;
	/// <summary>
	/// Negative in every branch that sets it; it is the knockback speed handed to the player when a
	/// hit lands.
	/// </summary>
	private float _speedToPlayerDamage;

	private float _damage;
	/// <summary>
	/// Animation frame on which a swing deals damage; -1 means any frame of the swing.
	/// </summary>
	private int _damageFrame;

	/// <summary>
	/// Number of extra swings after the first; OLDMAN's value of 1 gives combo steps 0 and 1.
	/// </summary>
	private int _attackCombo;

	/// <summary>
	/// Bites or punches the enemy can block before it dies; each block costs one.
	/// </summary>
	private float _health;

	private AudioManager.SOUND _soundReady;
	private AudioManager.SOUND _soundAttack;

	// 몸통 제외 에니, 현재는 배트맨의 연기나 폭발 모션
	public tk2dSpriteAnimator aniEff01;

	// 현재 공격 순서
	private int _nowAttackCombo;
	 
	// 다음 방향 설정 시간
	private float _timeNextDir;

	// 포지션
	private Vector3 pos;

	private Vector3 _vecMove = new Vector3(0, 0, 0);
	private float _distanceFromPlayer;
	/// <summary>
	/// Indexed the same way as GamePlay.instance.friends and refilled at the start of each AI call.
	/// </summary>
	private float[] _distanceFromFriends;

	/// <summary>
	/// Keeps one swing from hurting the player more than once per 0.4 seconds.
	/// </summary>
	private bool _isDamagedToPlayer;
	private float _timeDamagedToPlayer;

	/// <summary>
	/// Boxer found by IsInnerDistanceFromAttackFriends; it is killed when the enemy blocks its
	/// punch.
	/// </summary>
	private Friend _checkedFriend;

	/// <summary>
	/// Friend ball drop chance in percent, rebuilt on each Die from completed collections.
	/// </summary>
	private float _collectionRate;
	private float _tmpPercent;
	/* METHODS */
	/**
	 * @brief 에너미 초기화.
	 * @param[in] index_p	에너미 타입 인덱스.
	 */
	public void Init(int index_p) {
		// 타입별로 능력치 설정
		_type = index_p;
		// Stats must come first, because RandomStatus below reads _speedMove.
		UpdateCharacterDatas();
		SetBaseAnimation(_type);
		

		// 랜덤한 방향으로 바라보게 한다.
		RandomDir();

		// 랜덤한 상태로 시작한다.
		RandomStatus();

		// An integer from 0 to 99, compared with _attackableLevel for attacking and with a
		// street-based threshold for fleeing.
		_level = Random.Range(0, 100);
		aniBody.gameObject.SetActive(true);
		aniEff01.gameObject.SetActive(false);
		emoticon.aniBody.SetActive(false);
		// Must be sized before the first AI call, which writes one distance per friend.
		_distanceFromFriends = new float[GamePlay.instance.friends.Length];
	}
	
	/// <summary>
	/// Fills the stat fields for _type. A field that a branch does not assign keeps its current
	/// value. Unknown types, including MAN0 and MAN1, fall to default, which sets only flee
	/// distances, speed and health.
	/// </summary>
	private void UpdateCharacterDatas() {
		switch(_type) {
			case JASON: // 최강 지게꾼(Lv.4)
				_attackStartDistance = 1.0f;
				_attackRange = 0.38f;
				_reloadSec = 0.8f;
				_attackReadySec = 0.6f;
				_attackEndSec = 2.5f;
				_speedMove = 0.7f;
				_speedAttack = 0.85f;
				_speedToPlayerDamage = -4.0f;
				_damage = 30.0f;
				// With -1 for the frame and a swing from 0.6 s to 2.5 s, JASON can land a hit
				// every 0.4 s while the player stays in range.
				_damageFrame = -1;
				// Ten blocks, so JASON dies on the eleventh bite.
				_health = 10.0f;
				_attackCombo = 0;
				_soundReady = AudioManager.SOUND.CHAINSAW_READY;
				_soundAttack = AudioManager.SOUND.CHAINSAW_GO;
			break;
			
			case BATMAN1: // 생존자(Lv.3)
				_attackStartDistance = 0.6f;
				_attackRange = 0.45f;
				_reloadSec = 0.2f;
				_attackReadySec = 0.5f;
				_attackEndSec = 1.1f;
				_speedMove = 0.2f;
				_speedAttack = 0.0f;
				_speedToPlayerDamage = -2.0f;
				_damage = 10.0f;
				_damageFrame = 2;
				_health = 0.0f;
				_attackCombo = 0;
				_soundReady = AudioManager.SOUND.SCARY0;
				_soundAttack = AudioManager.SOUND.SWING;
				
			break;
			
			case OLDMAN: // 늙은이(Lv.3)
				_attackStartDistance = 0.6f;
				_attackRange = 0.45f;
				_reloadSec = 0.2f;
				_attackReadySec = 0.3f;
				_attackEndSec = 0.6f;
				_speedMove = 0.2f;
				_speedAttack = 0.0f;
				_speedToPlayerDamage = -2.5f;
				_damage = 20.0f;
				_damageFrame = 2;
				_health = 0.0f;
				_attackCombo = 1;
				_soundReady = AudioManager.SOUND.NOTHING;
				_soundAttack = AudioManager.SOUND.SWING;
				
			break;
			
			case BATMAN0: // 자유 모드
				_attackStartDistance = 0.6f;
				_attackRange = 0.45f;
				_reloadSec = 0.2f;
				_attackReadySec = 0.5f;
				_attackEndSec = 1.1f;
				_speedMove = 0.2f;
				_speedAttack = 0.0f;
				_speedToPlayerDamage = -2.0f;
				_damage = 10.0f;
				_damageFrame = 2;
				_health = 0.0f;
				_attackCombo = 0;
				_soundReady = AudioManager.SOUND.NOTHING;
				_soundAttack = AudioManager.SOUND.SWING;
				
			break;
			
			case MONK: // 좀비 마녀(Lv.2)
				_attackStartDistance = 0.6f;
				_attackRange = 0.3f;
				_reloadSec = 0.7f;
				_attackReadySec = 0.0f;
				_attackEndSec = 0.5f;
				_speedMove = 0.4f;
				_speedAttack = 0.8f;
				_speedToPlayerDamage = -3.0f;
				_damage = 15.0f;
				_damageFrame = -1;
				_health = 0.0f;
				_attackCombo = 0;
				_soundReady = AudioManager.SOUND.NOTHING;
				_soundAttack = AudioManager.SOUND.SHOUT;
				
			break;
			
			case SOLDIER: // 좀비 경찰(Lv.3)
				_attackStartDistance = 1.8f;
				_attackRange = 3.0f;
				_reloadSec = 1.5f;
				_attackReadySec = 0.5f;
				_attackEndSec = 1.1f;
				_speedMove = 0.2f;
				_speedAttack = 0.0f;
				_speedToPlayerDamage = -2.0f;
				_damage = 10.0f;
				_damageFrame = 2;
				_health = 0.0f;
				_attackCombo = 0;
				_soundReady = AudioManager.SOUND.GUNRELOAD;
				_soundAttack = AudioManager.SOUND.GUNSHOT;
				
			break;
			
			case BADMAN: // 부랑자(Lv.1)
				_attackStartDistance = 0.5f;
				_attackRange = 0.4f;
				_reloadSec = 0.1f;
				_attackReadySec = 0.2f;
				_attackEndSec = 0.9f;
				_speedMove = 0.2f;
				_speedAttack = 0.0f;
				_speedToPlayerDamage = -2.0f;
				_damage = 5.0f;
				_damageFrame = 2;
				_health = 0.0f;
				_attackCombo = 0;
				_soundReady = AudioManager.SOUND.NOTHING;
				_soundAttack = AudioManager.SOUND.SWING;
			break;
			
			default:
				_alertDistance = 1.2f;
				_scaryDistance = 0.6f;
				_speedMove = 0.2f;
				_health = 0.0f;
			break;
		}
	}
	
	/// <summary>
	/// Shows only the animator whose index equals index_p and makes it ani, so baseAnimations must
	/// be ordered by type constant.
	/// </summary>
	public void SetBaseAnimation(int index_p) {
		for (int i = 0; i <= baseAnimations.Length - 1; i++ ) {
			if(index_p == i) {
				baseAnimations[i].gameObject.SetActive(true);
				ani = baseAnimations[i];
			}
			else {
				baseAnimations[i].gameObject.SetActive(false);
			}
		}
		
		// When equip is 1, OLDMAN swaps to the slot at SANTA_ONLY_ANIMATION, so baseAnimations
		// then needs at least ten entries.
		if(index_p == OLDMAN) {
			if(PlayerInfo.instance.equip == 1) { // 산타 장착 상태
				baseAnimations[index_p].gameObject.SetActive(false);
				baseAnimations[SANTA_ONLY_ANIMATION].gameObject.SetActive(true);
				ani = baseAnimations[SANTA_ONLY_ANIMATION];
			}
		}
	}
	
	/// <summary>
	/// Idle enemies re-roll after 1 second. Others re-roll after a whole 2 to 6 seconds, since the
	/// integer Random.Range excludes its upper bound.
	/// </summary>
	private void SetNextDirTime() {
		if(status == STATUS.IDLE) {
			_timeNextDir = Time.time + 1.0f;
		}
		else {
			_timeNextDir = Time.time + Random.Range(2, 7);
		}
	}
	
	/// <summary>
	/// JASON starts facing the player; other types pick left or right with equal odds.
	/// </summary>
	private void RandomDir() {
		if(_type == JASON) {
			if(GamePlay.instance.player.gameObject.transform.position.x < gameObject.transform.position.x) {
				SetDir(-1);
			}
			else {
				SetDir(1);
			}
		}
		else {
			if(Random.Range(0, 2) == 0) {
				SetDir(-1);
			}
			else {
				SetDir(1);
			}
		}
	}
	
	private void RandomStatus() {
		// One roll in three makes the enemy idle.
		if(Random.Range(0, 3) == 0) {
			status = STATUS.IDLE;
			SetSpeed(0.0f);
			SetAni("idle");
		}
		else {
			status = STATUS.WALK;
			// Both bounds are equal, so walk speed is _speedMove minus 0.125. For 0.2 that gives
			// 0.075, and its 0.125 time scale is raised to 0.6 by SetAni.
			SetSpeed(Random.Range(_speedMove - 0.125f, _speedMove - 0.125f));
			SetAni("walk", GetSpeed() / 0.6f);
		}
	}
	
	private void SetRunStatus() {
		status = STATUS.WALK;
		// Triple speed; the default 0.2 gives 0.6 and an animation time scale of 1.
		SetSpeed(_speedMove * 3.0f);
		SetAni("walk", GetSpeed() / 0.6f);
	}

	/// <summary>
	/// The order of checks matters: a bite is tested before a boxer punch, both come before attack
	/// handling, and fleeing or wandering runs only when no attack starts in this call.
	/// </summary>
	public void AI() {
		// pos 설정
		pos = gameObject.transform.localPosition;
		
		_distanceFromPlayer = Vector2.Distance(gameObject.transform.position, GamePlay.instance.player.transform.position);
		
		for(int i = 0; i < GamePlay.instance.friends.Length; i++) {
			_distanceFromFriends[i] = Vector2.Distance(gameObject.transform.position, GamePlay.instance.friends[i].transform.position);
		}
		
		// Defense left speed negative. SetSpeedUpHigh raises it on each call, and once it reaches
		// zero RandomStatus ends the defense. With player speed 1, speed starts at -5, climbs at
		// 20 per second to -4 in 0.05 s, then at 5 per second to zero in 0.8 s.
		if(IsDefense()) {
			if(GetSpeed() < 0.0f) {
				
				SetSpeedUpHigh();
			}
			else {
				RandomStatus();
			}
		}
		else {
			if(IsDie() == false) {
				// Being within 0.2 of the player counts as a bite; a MONK in mid-attack is exempt
				// unless the player is raging.
				if(IsInnerDistanceFromZombie() && EatExceptions() == false) {
					AudioManager.PlaySound(AudioManager.SOUND.BITE);
					// While health is above zero, the enemy blocks the bite instead of dying.
					if(_health > 0) {
						--_health;
						Defense();
						Debug.Log(_health);
					}
					else {
						GamePlay.instance.player.EatMan(this);
						Die();
					}
				}
				else if(IsInnerDistanceFromAttackFriends()) {
					AudioManager.PlaySound(AudioManager.SOUND.PUNCH);
					if(_health > 0) {
						--_health;
						Defense();
						
						if(_checkedFriend != null) {
							_checkedFriend.Die();
						}
					}
					else {
						GamePlay.instance.player.EatMan(this);
						Die();
					}
				}
				else {
					if(IsAttack()) {
						AttackAI_Hit();
					}
					else {
						// Attack is followed by a return, so the flee and wander checks below are
						// skipped in the call where an attack begins.
						if(IsAttackable()) {
							if(_distanceFromPlayer < _attackStartDistance
								|| IsInnerDistanceFromAllFriends()
							) {
								Attack();
								return;
							}
						}
						
						// Only non-attacking types flee, and only when facing the player within
						// _scaryDistance with _level above 90 minus ten per street. On street 1
						// that needs _level above 80, which is 19 of 100 rolls.
						if(IsAttackableChar() == false && IsWatchToPlayer()
							&& _level > (90 - (GamePlay.instance.GetStreet() * 10))
							&& _distanceFromPlayer < _scaryDistance
						) {
							// 방향 설정
							if(pos.x < GamePlay.instance.player.gameObject.transform.localPosition.x) {
								// It faces away from the player, so the run below carries it off.
								SetDir(-1);
							}
							else {
								SetDir(1);
							}
							
							// 다음 방향 설정 시간 설정
							SetNextDirTime();
							
							// SetNextDirTime above read the old status, so a previously idle enemy
							// re-rolls after 1 second even though it is now running.
							SetRunStatus();
							if(Random.Range(0, 2) == 0) {
								AudioManager.PlaySound(AudioManager.SOUND.SCARY0);
							}
							else {
								AudioManager.PlaySound(AudioManager.SOUND.SCARY1);
							}
						}
						else if(_timeNextDir < Time.time) {
							// 다음 방향 설정 시간 설정
							SetNextDirTime();
							// Wander re-roll: a new timer, a random facing, and idle or walk.
							RandomDir();
							RandomStatus();
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// True when facing toward the player's side on x; an equal x counts as the player being to the
	/// left.
	/// </summary>
	private bool IsWatchToPlayer() {
		if(gameObject.transform.position.x < GamePlay.instance.player.gameObject.transform.position.x) {
			if(GetDir() > 0) return true;
		}
		else {
			if(GetDir() < 0) return true;
		}
		return false;
	}
	
	private bool EatExceptions() {
		if(_type == MONK && IsAttack()) {
			if(!GamePlay.instance.player.GetIsRage()) {
				return true;
			}
		}
		
		return false;
	}
	
	private bool IsInnerDistanceFromZombie() {
		// The bite radius, checked against the distance refreshed at the start of AI.
		return _distanceFromPlayer < 0.2f;
	}
	
	private bool IsInnerDistanceFromAttackFriends() {
		// Cleared first so that no earlier boxer carries over into this check; the first match
		// wins.
		_checkedFriend = null;
		for(int i = 0; i < GamePlay.instance.friends.Length; i++) {
			if(GamePlay.instance.friends[i].IsDie() == false) {
				if(GamePlay.instance.friends[i].type == Friend.TYPE.BOXER) {
					if(_distanceFromFriends[i] < 0.3f) {
						_checkedFriend = GamePlay.instance.friends[i];
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// A living friend of any type within _attackStartDistance also provokes an attack.
	/// </summary>
	private bool IsInnerDistanceFromAllFriends() {
		for(int i = 0; i < GamePlay.instance.friends.Length; i++) {
			if(GamePlay.instance.friends[i].IsDie() == false) {
				if(_distanceFromFriends[i] < _attackStartDistance) {
					return true;
				}
			}
		}
		return false;
	}
	
	private bool IsDefense() {
		return (status == STATUS.DEFENSE);
	}
	
	/// <summary>
	/// Faces the player, and then a speed of minus five times the player's speed pushes it
	/// backward. AI brings that speed back to zero to end the state.
	/// </summary>
	public void Defense() {
		status = STATUS.DEFENSE;
		
		ani.Play("defense");
		
		if(gameObject.transform.position.x < GamePlay.instance.player.gameObject.transform.position.x) {
			SetDir(1);
		}
		else {
			SetDir(-1);
		}
		
		GamePlay.instance.player.SetAni("eat");
		
		SetSpeed(-GamePlay.instance.player.GetSpeed() * 5.0f);
		AudioManager.PlaySound(AudioManager.SOUND.ENEMY_BLOCK);
	}

	/// <summary>
	/// Advances an attack by time: READY becomes GO at _timeAttackStart, and GO ends at
	/// _timeAttackEnd with either the next combo step or a reload.
	/// </summary>
	private void AttackAI_Hit() {
		switch(status) {
			case STATUS.ATTACK_READY: // 공격 준비 중
				// 공격 시작
				if(Time.time >= _timeAttackStart) {
					// 공격 착수!
					status = STATUS.ATTACK_GO;
			
					SetAni("attack" + _nowAttackCombo + "_go");
					AudioManager.PlaySound(_soundAttack);
					
					SetSpeed(_speedAttack);
				}
				break;
				
			case STATUS.ATTACK_GO:	// 공격 중
				if(Time.time >= _timeAttackEnd) {
					// 콤보가 남았는가?
					if(_attackCombo > _nowAttackCombo) {
						Attack(_nowAttackCombo + 1);
					}
					else {
						status = STATUS.IDLE;
						SetAni("idle");
						// The reload counts from the end of the last combo step; BADMAN, for
						// example, may attack again 0.1 s later.
						_attackableSec = Time.time + _reloadSec;
						RandomStatus();
					}
				}
				
				// Clears the hit guard once its 0.4 seconds have passed.
				if(_isDamagedToPlayer) {
					if(_timeDamagedToPlayer < Time.time) {
						_isDamagedToPlayer = false;
					}
				}
				
				// Damage lands only on the chosen frame, or on every GO call when _damageFrame is
				// -1, and only if the player is within _attackRange.
				if(ani.CurrentFrame == _damageFrame || _damageFrame == -1) {
					if(_isDamagedToPlayer == false && _distanceFromPlayer < _attackRange) {
						// Turns the player to face the enemy, so the negative knockback speed
						// moves the player away.
						GamePlay.instance.player.SetDir(GetDir() * -1);
						
						// While the first friend is active it takes the hit: the friend flashes
						// and the player is knocked back without the Damage call.
						if(GamePlay.instance.friends[0].IsActive() == true) {
							GamePlay.instance.friends[0].SetDamageEffect();
							GamePlay.instance.player.SetSpeed(
								PlayerInfo.GetMoveSpeedByMobilityLevel(_speedToPlayerDamage)
							);
						}
						else {
							GamePlay.instance.player.Damage(
								PlayerInfo.GetDamageByDefenseLevel(_damage),
								PlayerInfo.GetMoveSpeedByMobilityLevel(_speedToPlayerDamage)
							);
							
							GamePlay.instance.player.SetAni("damage");
							GamePlay.instance.player.SetDamageEffect();
						}
						
						_isDamagedToPlayer = true;
						_timeDamagedToPlayer = Time.time + 0.4f;
						AudioManager.PlaySound(AudioManager.SOUND.SMASH);
					}
				}
			break;
		}
	}

	private void Attack() {
		Attack(0);
	}
	
	/// <summary>
	/// Starts combo step combo_p. It faces the player, stops, and plays the ready animation, the
	/// ready sound and an angry emoticon.
	/// </summary>
	private void Attack(int combo_p) {
		_nowAttackCombo = combo_p;
		_isDamagedToPlayer = false;
		
		SetDirTowardPlayer();
		
		SetAni("attack" + _nowAttackCombo + "_ready");
		status = STATUS.ATTACK_READY;
		
		// The first step uses the type's timings; JASON, for example, swings 0.6 s after this and
		// ends 2.5 s after. Later steps wait a random 0.5 to 1.5 s and swing for 0.4 s.
		if(_nowAttackCombo == 0) {
			// 공격 시작할 시간 기록
			_timeAttackStart = Time.time + _attackReadySec;

			_timeAttackEnd = Time.time + _attackEndSec;
		}
		else {
			// 공격 시작할 시간 기록
			_timeAttackStart = Time.time + Random.Range(0.5f, 1.5f);

			_timeAttackEnd = _timeAttackStart + 0.4f;
		}
		
		SetSpeed(0.0f);
		AudioManager.PlaySound(_soundReady);
		emoticon.SetEmoticon(Emoticon.ANGRY);
	}
	
	private void SetDirTowardPlayer() {
		if(this.transform.position.x < GamePlay.instance.player.transform.position.x) {
			SetDir(1);
		}
		else {
			SetDir(-1);
		}
	}

	/// <summary>
	/// DYING is set first so AI ignores the enemy at once. StartCoroutine runs DieProcess up to its
	/// first yield immediately, hiding the body before the idle animation below.
	/// </summary>
	public void Die() {
		status = STATUS.DYING;
		
		StartCoroutine(DieProcess());
		
		SetSpeed(0.0f);
		SetAni("idle");
		AudioManager.PlaySound(AudioManager.SOUND.MAN_DIE);
		// A coin drops on every death, half a unit above the enemy.
		GamePlay.instance.NewItem(Item.TYPE_COIN, 
			gameObject.transform.localPosition + Vector3.up * 0.5f);
		
		if(GamePlay.instance.GetStreet() > 1) {
			// On street 2 and later, an equip piece drops with a 1 in 40 chance. A friend piece is
			// rolled only if that fails, so its chance is about 39 in 1600.
			if(Random.Range(0, 40) == 0) {
				GamePlay.instance.NewItem(Item.TYPE_EQUIP, 
					gameObject.transform.localPosition + Vector3.up * 0.5f);
			}
			else if(Random.Range(0, 40) == 0) {
				GamePlay.instance.NewItem(Item.TYPE_FRIEND, 
					gameObject.transform.localPosition + Vector3.up * 0.5f);
			}
		}

		// 콜렉션
		_collectionRate = 0;
		if(PlayerInfo.IsCollectionComplete("friend", 0)) {
			_collectionRate += 2.5f;
		}
		
		if(PlayerInfo.IsCollectionComplete("friend", 1)) {
			_collectionRate += 2.5f;
		}
		
		if(PlayerInfo.IsCollectionComplete("friend", 2)) {
			_collectionRate += 2.5f;
		}
		
		if(PlayerInfo.IsCollectionComplete("friend", 3)) {
			_collectionRate += 2.5f;
		}
		
		// Each completed friend collection adds 2.5%, giving up to 10% for a friend ball.
		if(_collectionRate > 0) {
			_tmpPercent = Random.Range(0.0f, 100.0f);
			
			Debug.Log(_tmpPercent + " : " + _collectionRate);
			if(_tmpPercent <= _collectionRate) {
				GamePlay.instance.NewItem(Item.TYPE_FRIENDBALL, 
					gameObject.transform.localPosition + Vector3.up * 0.5f);
			}
		}

		// Score by type; types not listed here, such as MAN0 and MAN1, add 1.
		switch(_type) {
			case BATMAN0:
			case BATMAN1:
			case BADMAN: // 부랑자
				GamePlay.instance.AddScore(2.0f);
			break;
			
			case MONK:
				GamePlay.instance.AddScore(10.0f);
			break;
			
			case SOLDIER:
				GamePlay.instance.AddScore(20.0f);
			break;
			
			// OLDMAN gives no score; it always drops an equip or a friend piece instead.
			case OLDMAN:
				if(Random.Range(0, 2) == 0) {
					GamePlay.instance.NewItem(Item.TYPE_EQUIP, 
						gameObject.transform.localPosition + Vector3.up * 0.5f);
				}
				else {
					GamePlay.instance.NewItem(Item.TYPE_FRIEND, 
						gameObject.transform.localPosition + Vector3.up * 0.5f);
				}
			break;
			
			case JASON:
				GamePlay.instance.AddScore(100.0f);
				// Killing JASON clears episode 0 and stops the music immediately.
				Title.endingEpisodeIndex = 0;
				GamePlay.instance.EpisodeClear(0);
				AudioManager.StopBGM_immediate();
			break;
			
			default:
				GamePlay.instance.AddScore(1.0f);
			break;
		}
	}
	
	/// <summary>
	/// After the death effect has played for one second, the enemy is marked DIE and handed back to
	/// GamePlay.
	/// </summary>
	private IEnumerator DieProcess() {
		aniBody.gameObject.SetActive(false);
		aniEff01.gameObject.SetActive(true);
		aniEff01.Play("die_man");
		yield return new WaitForSeconds(1.0f);
		
		status = STATUS.DIE;
		GamePlay.instance.RemoveEnemy(this);
		
	}
	
	private bool IsDie() {
		return (status == STATUS.DIE || status == STATUS.DYING);
	}
	
	public void MinusHealth() {
		--_health;
		// Clamped so that health does not go below zero.
		if(_health < 0) _health = 0;
	}
	
	public float GetHealth() {
		return _health;
	}

	/// <summary>
	/// Needs an attacking type, a _level above _attackableLevel, an idle or walking state and an
	/// expired reload.
	/// </summary>
	private bool IsAttackable() {
		if(IsAttackableChar()) {
			if(_level > _attackableLevel) {
				if(status == STATUS.IDLE || status == STATUS.WALK) {
					if(_attackableSec < Time.time) {
						return true;
					}
				}
			}
		}
		return false;
	}

	private bool IsAttackableChar() {
		// MAN0, MAN1 and any code outside this list do not attack.
		return (_type == BATMAN0 || _type == BATMAN1 || _type == MONK || _type == SOLDIER || 
				_type == BADMAN || _type == OLDMAN || _type == JASON);
	}
	
	private bool IsAttack() {
		if(status == STATUS.ATTACK_READY || status == STATUS.ATTACK_GO) {
			return true;
		}
		return false;
	}
}
