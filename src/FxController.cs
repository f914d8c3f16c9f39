/*
 * Plays an object's sound effects through a looping AudioSource it adds at Awake with
 * globalVolume, which Init hands to a new SoundPlayer, so Init relies on Awake having run.
 * playSound and playMobSound either stop the source and play, or play only when that clip is not
 * already playing, and both stop the reference source. stopSounds starts a one-second fade run by
 * Update, after which the source is muted.
 */
using UnityEngine;

public class FxController : MonoBehaviour {
	
	private SoundPlayer soundPlayer;
	public ClipAudio[] clipAudios;
	
	private AudioSource  audioSource;
	
	public float globalVolume = 0.2f;
	/// <summary>
	/// -1 means no fade is running.
	/// </summary>
	private float startFadeOutTimer = -1;
	
	private AudioSource referenceAudioSource;
	public string referenceClipName;

	public AudioSource getAudioSource(){
		return audioSource;
	}
	
	void Awake()
	{
		// Taken before AddComponent, so this is the AudioSource already on the object, not the one
		// added next.
		referenceAudioSource = GetComponent<AudioSource>();
		
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.rolloffMode = AudioRolloffMode.Linear;
		audioSource.pan = 0;
		audioSource.panLevel = 1;
		audioSource.loop = true;
		audioSource.volume = globalVolume;
	}

	private void stopSounds()
	{
		startFadeOutTimer = Time.time;
	}
						

	void Update()
	{
		if(startFadeOutTimer != -1 && Time.time - startFadeOutTimer <= 1)
		{
			// Each frame scales the current volume by 1 - t; a volume of 0.2 at t = 0.5 becomes
			// 0.1.
			float t = Time.time - startFadeOutTimer;
			audioSource.volume = Mathf.Lerp(audioSource.volume, 0, t);
		}
		else if( startFadeOutTimer != -1 && Time.time - startFadeOutTimer > 1)
		{
			startFadeOutTimer = -1;
			audioSource.mute = true;
		}
	}
	
	public void Init()
	{
		soundPlayer = gameObject.AddComponent<SoundPlayer>();
		soundPlayer.Init(clipAudios, audioSource, false);
	}

	private void playReferenceSound()
	{
		if(!referenceAudioSource.isPlaying)
			referenceAudioSource.Play();
	}

	public void playSound(ClipAudio clip, bool check)
	{
		if(!check)
		{
			audioSource.Stop();
			soundPlayer.play(clip);
		}
		else
		{
			if(!soundPlayer.IsPlayingClip(clip))
				soundPlayer.play(clip);
		}
		if(referenceAudioSource != null)
		{
			referenceAudioSource.Stop();
		}
		
	}

	public void playMobSound(string id, bool check)
	{
		if(!check)
		{
			audioSource.Stop();
			soundPlayer.play(id);
		}
		else
		{
			if(!soundPlayer.IsPlayingClip(id))
				soundPlayer.play(id);
		}
		
		if(referenceAudioSource != null)
		{
			referenceAudioSource.Stop();
		}
	}
	
	public void stopSound(string soundToStop)
	{
		audioSource.Stop();
	}
	
	public SoundPlayer getSoundPlayer()
	{
		return soundPlayer;
	}
}
