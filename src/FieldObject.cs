/*
 * Base for moving sprites on the field. It keeps a speed and a facing that together set the
 * Rigidbody2D's horizontal velocity, mirrors aniBody for facing, and plays named clips on ani at a
 * scaled frame rate. A subclass must call CheckDamageEffect every frame for the red hit flash to
 * show and end.
 */
using UnityEngine;

/**
 * @brief 월드에 존재하는 기본 오브젝트 클래스.
 */
public class FieldObject : MonoBehaviour {
	/* MEMBERS */
	
	public GameObject aniBody; // 현역
	public tk2dSpriteAnimator ani; // 후방
	private bool _isAniLock;
	
	// flip을 하기 위한 변수
	private Vector3 _scaleLeft = new Vector3(-1.0f, 1.0f, 1.0f);
	private Vector3 _scaleRight = new Vector3(1.0f, 1.0f, 1.0f);
	private Vector3 _rotationLeft = new Vector3(0, 180, 0);
	private Vector3 _rotationRight = new Vector3(0, 0, 0);

	// 걷기(이동) 관련
	private Vector2 _speedVec = new Vector2(0.0f, 0.0f);
	/// <summary>
	/// Magnitude along _dir; a negative value moves against the facing, which Enemy uses for
	/// knockback.
	/// </summary>
	private float _speed = 0.3f;
	private int _dir = 1;
	
	// 피격 효과
	private bool _isDamageEffect;
	private float _timeDamageEffectEnd;
	
	public void SetAni(string motionName_p) {
		SetAni(motionName_p, 1.0f);
	}
	
	/// <summary>
	/// Calls made while locked are dropped, not queued. The frame rate is 25 times the scale, and
	/// it is at least 15 fps because the scale is clamped to 0.6.
	/// </summary>
	public void SetAni(string motionName_p, float timeScale_p) {
		if(_isAniLock == false) {
			ani.Play(motionName_p);
			
			if(timeScale_p < 0.6f) {
				timeScale_p = 0.6f;
			}
			
			ani.ClipFps = (25.0f * timeScale_p);
		}
	}
	
	public void SetAniLock() {
		_isAniLock = true;
	}
	
	public void SetAniUnLock() {
		_isAniLock = false;
	}
	
	public float GetSpeed() {
		return _speed;
	}
	
	public void SetSpeed(float speed_p) {
		_speed = speed_p;
		
		RefreshSpeed();
	}
	
	public void SetSpeedUp() {
		_speed += (2.0f * Time.deltaTime);
		RefreshSpeed();
	}
	
	/// <summary>
	/// Recovers faster above a magnitude of 4: 20 per second, otherwise 5 per second.
	/// </summary>
	public void SetSpeedUpHigh() {
		if(Mathf.Abs(_speed) > 4.0f) {
			_speed += (20.0f * Time.deltaTime);
		}
		else {
			_speed += (5.0f * Time.deltaTime);
		}
		RefreshSpeed();
	}
	
	public void SetSpeedDown() {
		_speed -= (2.0f * Time.deltaTime);
		RefreshSpeed();
	}
	
	/// <summary>
	/// Writes the whole velocity, so vertical velocity becomes zero whenever speed or direction is
	/// refreshed.
	/// </summary>
	private void RefreshSpeed() {
		if(_dir < 0) {
			_speedVec.x = -_speed;
		}
		else {
			_speedVec.x = _speed;
		}
		
		rigidbody2D.velocity = _speedVec;
	}
	
	/// <summary>
	/// Acts only on a change. Flipping the localScale x mirrors the sprite, and the velocity is
	/// recomputed for the new sign.
	/// </summary>
	public void SetDir(int dir_p) {
		if(dir_p != _dir) {
			_dir = dir_p;
			
			if(dir_p < 0) {
				aniBody.transform.localScale = _scaleLeft;
			}
			else {
				aniBody.transform.localScale = _scaleRight;
			}

			RefreshSpeed();
		}
	}
	
	public int GetDir() {
		return _dir;
	}
	
	public void SetDamageEffect() {
		_isDamageEffect = true;
		_timeDamageEffectEnd = Time.time + 0.3f;
	}
	
	/// <summary>
	/// Tints red until the end time, then restores white once and stops.
	/// </summary>
	protected void CheckDamageEffect() {
		if(_isDamageEffect) {
			if(_timeDamageEffectEnd < Time.time) {
				_isDamageEffect = false;
				ani.Sprite.color = Color.white;
			}
			else {
				ani.Sprite.color = Color.red;
			}
		}
	}
}
