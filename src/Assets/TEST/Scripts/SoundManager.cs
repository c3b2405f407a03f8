/*
 * Holds the audio clips and sources and plays them by index: BGM on one of two channels with
 * per-track looping, SE as one-shots on a single source.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public AudioClip[] bgmtrack=new AudioClip[6];
	public AudioClip[] setrack=new AudioClip[17];

	public bool[] bgmloopf=new bool[]{true,true,true,true,false,false};

	public AudioSource[] bgmSource=new AudioSource[2];
	public AudioSource seSource;

	// Use this for initialization
	void Start()
	{
		
	}
	
	/// <summary>
	/// Track indexes both bgmtrack and bgmloopf, so with the default sizes it must lie in 0..5.
	/// </summary>
	public void bgmPlay( int ch, int track, float vol ){
		bgmSource[ch].clip = bgmtrack[track];
		bgmSource[ch].volume = vol;
		bgmSource[ch].loop = bgmloopf[track];
		bgmSource[ch].Play();
	}

	public void bgmVolC( int ch, float vol ){
		bgmSource[ch].volume = vol;
	}

	public void bgmStop( int ch ){
		bgmSource[ch].Stop();
	}

	public bool bgmCheck( int ch ){
		return bgmSource[ch].isPlaying;
	}

	public void sePlay( int track, float vol ){
		// PlayOneShot lets effects overlap instead of replacing the source's current clip.
		seSource.PlayOneShot( setrack[ track ], vol );
	}
}
