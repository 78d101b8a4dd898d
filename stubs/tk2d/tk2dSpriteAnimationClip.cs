// Stand-in for 2D Toolkit's tk2dSpriteAnimationClip: a named run of frames that loops or plays once.
[System.Serializable]
public class tk2dSpriteAnimationClip {
	public string name;
	public int frameCount;
	public bool once;

	public tk2dSpriteAnimationClip() {
	}

	public tk2dSpriteAnimationClip(string name_p, int frameCount_p, bool once_p = false) {
		name = name_p;
		frameCount = frameCount_p;
		once = once_p;
	}
}
