using UnityEngine;

/**
 * @brief 필드에 떨어지는 아이템 (코인, 콜렉션 조각, 프렌즈 볼).
 */
public class Item : MonoBehaviour {
	/* STATIC MEMBERS */
	public const int TYPE_COIN = 0;
	public const int TYPE_EQUIP = 1;
	public const int TYPE_FRIEND = 2;
	public const int TYPE_FRIENDBALL = 3;

	/* MEMBERS */

	public tk2dSprite sprite;
	// 카테고리별 코인 스프라이트
	public string[] spriteItems;

	private int _type;
	private int _cate;
	private int _num;
	private string _spriteName;

	// 점프
	private bool _isJump;
	private bool _isStartYTaken;
	private float _startY;
	private Vector2 _jumpVec = new Vector2(0.0f, 3.0f);
	private Vector2 _stopVec = new Vector2(0.0f, 0.0f);

	private Vector3 _tmpPos = new Vector3(0, 0, 0);
	private Friend _tmpFriend;
	/* METHODS */

	public void Init(int type_p, int cate_p, int num_p, bool isJump_p) {
		_type = type_p;
		_cate = cate_p;
		_num = num_p;
		_isJump = isJump_p;
		_isStartYTaken = false;

		switch(_type) {
			case TYPE_COIN:
				_spriteName = spriteItems[_cate];
			break;

			case TYPE_EQUIP:
				_spriteName = "equip" + _cate + "_" + _num;
			break;

			case TYPE_FRIEND:
				_spriteName = "friend" + _cate + "_" + _num;
			break;

			default:
				_spriteName = "friendball";
			break;
		}
		sprite.SetSprite(_spriteName);
	}

	public void AI() {
		// GamePlay places the item after Init, so the start y is taken here.
		if(_isStartYTaken == false) {
			_isStartYTaken = true;
			_startY = transform.localPosition.y;

			if(_isJump) {
				rigidbody2D.gravityScale = 1.0f;
				rigidbody2D.velocity = _jumpVec;
			}
		}
		else if(_isJump && rigidbody2D.velocity.y < 0.0f && transform.localPosition.y <= _startY) {
			// Landed where it appeared.
			_isJump = false;
			rigidbody2D.velocity = _stopVec;
			rigidbody2D.gravityScale = 0.0f;

			_tmpPos = transform.localPosition;
			_tmpPos.y = _startY;
			transform.localPosition = _tmpPos;
		}

		// Along the road only, as GamePlay measures its pools: items float above the ground.
		if(Mathf.Abs(transform.position.x - GamePlay.instance.player.transform.position.x) < 0.3f
			|| IsNearCollector()
		) {
			Take();
		}
	}

	// The collector friend gathers items from afar.
	private bool IsNearCollector() {
		for(int i = 0; i < GamePlay.instance.friends.Length; i++) {
			_tmpFriend = GamePlay.instance.friends[i];
			if(_tmpFriend.type == Friend.TYPE.WEAKER && _tmpFriend.IsActive() && _tmpFriend.IsDie() == false) {
				if(Mathf.Abs(transform.position.x - _tmpFriend.transform.position.x) < 3.0f) {
					return true;
				}
			}
		}
		return false;
	}

	private void Take() {
		switch(_type) {
			case TYPE_COIN:
				PlayerInfo.AddCoin(_num);
			break;

			case TYPE_EQUIP:
				PlayerInfo.SetCollectionData(PlayerInfo.COLLECTION_EQUIP, _cate, _num, true);
				UIPlay.instance.pnlGetItem.Open(_spriteName);
			break;

			case TYPE_FRIEND:
				PlayerInfo.SetCollectionData(PlayerInfo.COLLECTION_FRIEND, _cate, _num, true);
				UIPlay.instance.pnlGetItem.Open(_spriteName);
			break;

			case TYPE_FRIENDBALL:
				// -1 brings every friend.
				if(_num < 0) {
					GamePlay.instance.NewAllFriends();
				}
				else {
					GamePlay.instance.NewFriend(_num);
				}
			break;
		}

		GamePlay.instance.RemoveItem(this);
	}
}
