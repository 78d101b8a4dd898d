// Stand-in for the Unity engine's built-in components: Rigidbody2D, Camera, Renderer, Animation,
// AudioSource and AudioClip.
namespace UnityEngine
{
	/// <summary>
	/// Each frame velocity takes gravity and moves the transform; angularVelocity turns it on z.
	/// </summary>
	public class Rigidbody2D : Component
	{
		public const float GRAVITY = 9.81f;

		public Vector2 velocity;
		public float angularVelocity;
		public float gravityScale = 1f;

		internal void Simulate(float deltaTime_p)
		{
			velocity.y -= GRAVITY * gravityScale * deltaTime_p;
			transform.localPosition += (Vector3)(velocity * deltaTime_p);
			Vector3 angles = transform.localEulerAngles;
			angles.z += angularVelocity * deltaTime_p;
			transform.localEulerAngles = angles;
		}
	}

	/// <summary>
	/// Orthographic: the screen maps onto a view orthographicSize high each side of its position.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 1f;

		public Vector3 ScreenToWorldPoint(Vector3 position_p)
		{
			float aspect = (float)Screen.width / Screen.height;
			Vector3 origin = transform.position;
			return new Vector3(
				origin.x + (position_p.x / Screen.width * 2f - 1f) * orthographicSize * aspect,
				origin.y + (position_p.y / Screen.height * 2f - 1f) * orthographicSize,
				origin.z + position_p.z);
		}
	}

	public class Renderer : Component
	{
		public int sortingOrder;
	}

	/// <summary>
	/// Legacy animation: Play(name) plays for length seconds of game time.
	/// </summary>
	public class Animation : Behaviour
	{
		public float length = 1f;
		[SerializeField] private float _timeEnd = -1f;

		public bool isPlaying { get { return Time.time < _timeEnd; } }

		public void Play(string animation_p) { _timeEnd = Time.time + length; }
	}

	public class AudioClip : Object
	{
	}

	/// <summary>
	/// Plays nothing aloud: it keeps what it was told, so the game's sound settings can be seen.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public AudioClip lastOneShot;
		[SerializeField] private bool _isPlaying;

		public bool isPlaying { get { return _isPlaying; } }

		public void Play() { _isPlaying = true; }
		public void Stop() { _isPlaying = false; }
		public void PlayOneShot(AudioClip clip_p) { lastOneShot = clip_p; }
	}
}
