// Stand-in for 2D Toolkit's tk2dSpriteAnimator: plays named clips frame by frame at ClipFps.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour {
	public const int DEFAULT_FRAME_COUNT = 15;
	public const float DEFAULT_FPS = 15f;

	// The clips the layout lists (those that play once among them); any other name loops over 15 frames.
	public tk2dSpriteAnimationClip[] clips;
	// Plays the first listed clip on Start, as tk2d's default clip.
	public bool playAutomatically;

	// Raised once when a clip that plays once reaches its end.
	public System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	public float ClipFps = DEFAULT_FPS;

	private tk2dSpriteAnimationClip _clip;
	private bool _playing;
	private int _frame;
	private float _time; // in frames

	public tk2dSpriteAnimationClip CurrentClip { get { return _clip; } }
	public bool Playing { get { return _playing; } }
	public int CurrentFrame { get { return _frame; } }
	public tk2dSprite Sprite { get { return GetComponent<tk2dSprite>(); } }

	private void Start() {
		if(playAutomatically && _clip == null && clips != null && clips.Length > 0) {
			Play(clips[0].name);
		}
	}

	public void Play(string name_p) {
		// The clip already playing keeps running.
		if(_playing && _clip != null && _clip.name == name_p) {
			return;
		}
		_clip = FindClip(name_p);
		_frame = 0;
		_time = 0f;
		_playing = true;
		ClipFps = DEFAULT_FPS;
	}

	private tk2dSpriteAnimationClip FindClip(string name_p) {
		if(clips != null) {
			foreach(tk2dSpriteAnimationClip clip in clips) {
				if(clip != null && clip.name == name_p) {
					return clip;
				}
			}
		}
		return new tk2dSpriteAnimationClip(name_p, DEFAULT_FRAME_COUNT, false);
	}

	private void Update() {
		if(!_playing || _clip == null) {
			return;
		}
		int count = _clip.frameCount < 1 ? 1 : _clip.frameCount;
		_time += Time.deltaTime * ClipFps;

		if(_clip.once) {
			// Stops on the last frame once that frame's time is over, then tells the listeners.
			if(_time >= count) {
				_frame = count - 1;
				_playing = false;
				if(AnimationCompleted != null) {
					AnimationCompleted(this, _clip);
				}
			}
			else {
				_frame = (int)_time;
			}
		}
		else {
			_time %= count;
			if(_time < 0f) {
				_time += count;
			}
			_frame = (int)_time;
		}
	}
}
