/*
 * Plays named groups of clips on the one AudioSource given by Init, which must come before any
 * other call. A group is looked up by id and the first match wins. Playing takes a random clip of
 * the group or its first one, and a group counts as playing while the source plays any of its
 * clips.
 */
using UnityEngine;

[System.Serializable]
public class ClipAudio {

	public string id;
	public AudioClip[] audioClips = new AudioClip[0];
}

public class SoundPlayer : MonoBehaviour {

	private ClipAudio[] clipAudios;
	private AudioSource audioSource;
	private bool randomClip;

	public void Init(ClipAudio[] clipAudios, AudioSource audioSource, bool randomClip)
	{
		this.clipAudios = clipAudios;
		this.audioSource = audioSource;
		this.randomClip = randomClip;
	}

	private ClipAudio find(string id)
	{
		foreach(var clipAudio in clipAudios)
		{
			if(clipAudio.id == id)
			{
				return clipAudio;
			}
		}
		return null;
	}

	public void play(ClipAudio clip)
	{
		audioSource.clip = clip.audioClips[randomClip ? Random.Range(0, clip.audioClips.Length) : 0];
		audioSource.Play();
	}

	public void play(string id)
	{
		ClipAudio clip = find(id);
		// An unknown id plays nothing.
		if(clip != null)
		{
			play(clip);
		}
	}

	public bool IsPlayingClip(ClipAudio clip)
	{
		return audioSource.isPlaying && System.Array.IndexOf(clip.audioClips, audioSource.clip) >= 0;
	}

	public bool IsPlayingClip(string id)
	{
		ClipAudio clip = find(id);
		return clip != null && IsPlayingClip(clip);
	}
}
