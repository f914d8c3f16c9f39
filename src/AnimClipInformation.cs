/*
 * Describes one animation an object can play: its clip and kind, the touch that starts it, its
 * timing and looping, whether it may be interrupted, and its particles and sound.
 */
using UnityEngine;

public enum AnimType
{
	STAND,
	TOUCH,
	START_PAGE_ANIM_FWD,
	START_PAGE_ANIM_BACK
}

public enum TouchType
{
	NONE,
	TAP,
	SWIPE
}

[System.Serializable]
public class AnimClipInformation {

	public AnimationClip clip;
	public AnimType type;
	public TouchType touchType;
	public float length;
	public float delay;
	public int maxAnimLoop;
	public WrapMode wrapMode;
	public bool canBeInterupted;
	public ParticleSystem particleSystemToEmitOnce;
	public ClipAudio clips = new ClipAudio();
}
