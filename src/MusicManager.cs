using UnityEngine;
using System.Collections;

/// <summary>
/// Plays its clip on the persistent MusicPlayer. A track that is already playing is not restarted.
/// </summary>
public class MusicManager : MonoBehaviour {
	// Reference clip
	public AudioClip music;
	// Reference to music player
	MusicPlayer musicPlayer;
	
	private float finalVolume = 0.7f;
	private float fadeRate = 0.4f;
	// Use this for initialization
	void Awake () {
		musicPlayer = FindObjectOfType<MusicPlayer>();
		
		if (musicPlayer != null && music != null)
		{
			// Clips are compared by name, so the same track carries on across levels.
			if (!musicPlayer.audio.isPlaying)
			{
				// Set track in an empty player
				musicPlayer.audio.clip = music;
				musicPlayer.audio.volume = 0;
				musicPlayer.audio.Play();
				StartCoroutine (FadeIn());
			}
			else if (musicPlayer.audio.clip == null || music.name != musicPlayer.audio.clip.name) // if there's a different music
			{
				// Set track
				musicPlayer.audio.clip = music;
				musicPlayer.audio.volume = 0;
				musicPlayer.audio.Play();
				StartCoroutine (FadeIn());
			}
			else if (musicPlayer.audio.volume < finalVolume)
			{
				// The same track, its fade cut short when the last level ended: fade it in from here
				StartCoroutine (FadeIn());
			}
		}
	}
	
	public IEnumerator FadeIn ()
	{
		// Lerp only approaches the target, so the loop stops 0.03 short and then snaps to
		// finalVolume. At 60 fps each frame closes about 0.7% of the gap.
		while (musicPlayer.audio.volume < finalVolume-0.03f)
		{
			musicPlayer.audio.volume = Mathf.Lerp(musicPlayer.audio.volume, finalVolume, fadeRate * Time.deltaTime);
			yield return true;
		}
		
		musicPlayer.audio.volume = finalVolume;
	}
	
	public IEnumerator FadeOut ()
	{
		// A fade-in still running would pull the volume back up against this fade.
		StopAllCoroutines();
		// Stops at 0.1 and snaps to silence.
		while (musicPlayer.audio.volume > 0.1f)
		{
			musicPlayer.audio.volume = Mathf.Lerp(musicPlayer.audio.volume, 0, fadeRate * Time.deltaTime);
			yield return true;
		}
		
		musicPlayer.audio.volume = 0;
	}
	
	void Update()
	{
	}
}
