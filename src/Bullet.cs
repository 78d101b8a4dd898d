/*
 * Launches thrown projectiles and resolves their hits. Init sets a type's launch velocity and
 * spin, and AI, called from outside, measures the distance to each enemy in
 * GamePlay.instance.enemiesUsing and removes the bullet through GamePlay on the first hit.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bullet : FieldObject {

	public const string TYPE_GLASSER = "glasser";

	private Vector2 _speed = new Vector2 ();
	private Friend owner;
	private string _type;
	private bool _isPlayerBullet;
	private float _distanceFromEnemy;
	
	private static Dictionary<string, int> hp;
	
	// Use this for initialization
	public void Init(string type_p, int dir_p){
		this._type = type_p;
		this._isPlayerBullet = false;
		
		switch (this._type) {
		case TYPE_GLASSER :
			_speed.x = 3.5f * dir_p;
			_speed.y = 4f;
			rigidbody2D.velocity = _speed;
			rigidbody2D.angularVelocity = -1000f;
			_isPlayerBullet = true;
			break;
		}
	}

	public void SetOwner(Friend owner_p){
		this.owner = owner_p;
	}

	public Friend GetOwner(){
		return this.owner;
	}

	public bool IsPlayerBullet(){
		return this._isPlayerBullet;
	}

	public void AI(){

		if(this._isPlayerBullet){
			for(int i=GamePlay.instance.enemiesUsing.Count-1; i>=0; i-- ){
				_distanceFromEnemy = Vector2.Distance(gameObject.transform.position, GamePlay.instance.enemiesUsing [i].gameObject.transform.position );
				
				// Within 0.3 units, an enemy with health above zero loses health and the owner, if
				// set, has Die called; an enemy at zero or below has Die called instead. The break
				// limits each call to one hit.
				if(_distanceFromEnemy < 0.3f){
					if(GamePlay.instance.enemiesUsing[i].GetHealth() > 0f){
						if(this.owner != null){
							this.owner.Die();
						}
						GamePlay.instance.enemiesUsing[i].MinusHealth();
						GamePlay.instance.enemiesUsing[i].Defense();
					}else{
						GamePlay.instance.enemiesUsing[i].Die();
					}
					GamePlay.instance.RemoveBullet(this);
					break;
				}
			}			
		}
	}
}
