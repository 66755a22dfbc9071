/*
 * Creates one AudioSource per clip on this object when it wakes, and plays or stops them by
 * numeric code or by purpose. Every play call except background music checks the global sounds
 * flag first.
 */
using UnityEngine;

public class AudioScript : MonoBehaviour
{
	public AudioClip bgMusic;
	public AudioClip buttonClick;
	public AudioClip runClip;
	public AudioClip crashClip;
	public AudioClip snorClip;
	
	private AudioSource bgMusicAudioSource;
	private AudioSource buttonClickSource;
	private AudioSource runSource;
	private AudioSource crashSource;
	private AudioSource snorSource;

	//Private methods
	private AudioSource getAudioSource(AudioClip clip, bool loop, bool playAwake, float vol)
	{
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.loop = loop;
		source.playOnAwake = playAwake;
		source.volume = vol;
		return source;
	}

	// Use this for initialization
	void Awake ()
	{
		// Only background music plays on awake; the running clip loops but starts silent.
		bgMusicAudioSource = getAudioSource(bgMusic,true,true,0.4f);
		runSource = getAudioSource(runClip,true,false,0.2f);
		buttonClickSource = getAudioSource(buttonClick,false,false,1.0f);
		crashSource = getAudioSource(crashClip,false,false,0.4f);
		snorSource = getAudioSource(snorClip,false,false,.5f);
	}

	/// <summary>
	/// Only codes -2, 3 and 4 act: -2 stops music, 3 plays the crash and 4 the snore, each only if
	/// that sound is not already playing.
	/// </summary>
	public void playMusic(int code) 
	{
		if (code == -1)
		{
		}
		else if(code == -2)
		{
			bgMusicAudioSource.Stop();		
		}

		else if (code == 2) //used as falling from slip or fall
		{
		}

		else if (code == 3)  //used as pit collide
		{
			if(!crashSource.isPlaying && StaticVariables.soundsEnabled)
			{
				crashSource.Play();
				// Pitch follows the time scale, e.g. 1.3 at timeScale 1 and 0.65 at timeScale 0.5.
				crashSource.pitch = 1.3f*Time.timeScale;
			}
		}

		else if (code == 4)  //used as Snoring hit
		{
			if(!snorSource.isPlaying && StaticVariables.soundsEnabled)
			{
				snorSource.Play();
			}
		}
	}

	public void PlayGalloping(float frequency)
	{
	}
	
	public void playButtonClickSound()
	{
		if(StaticVariables.soundsEnabled)
		{
			buttonClickSource.Play();
		}
	}

	public void stopGallopingSound(){
		
			runSource.Stop();
		
	}
	
}
