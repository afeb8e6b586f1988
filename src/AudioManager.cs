/*
 * Plays the game's sound effects and background music from one persistent object that other
 * scripts reach through AudioManager.Instance. Awake sets the static instance, and PlaySoundEffect
 * is the one path that every named Play method goes through. The two mute flags work differently:
 * the sound flag is only checked when a one-shot is requested, while toggling music stops or
 * restarts the music source right away.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	#region Singleton Pattern
	private static AudioManager instance = null;
	public static AudioManager Instance { get { return instance; } }
	#endregion

	#region MY_VARIABLE

	// Private Variable
	private bool muteSound;
	private bool muteMusic;
		
	// SerializeField Variable
	[SerializeField]
	private AudioSource soundEffect;
	[SerializeField]
	private AudioSource musicBackground;
	[SerializeField]
	private AudioClip hitSoundEffect;
	[SerializeField]
	private AudioClip clickSoundEffect;
	[SerializeField]
	private AudioClip plantSoundEffect;
	[SerializeField]
	private AudioClip selectSoundEffect;
	
	//Property
	public bool MuteSound { get { return muteSound; } }
	public bool MuteMusic { get { return muteMusic; } }

	#endregion

	#region MY_METHOD

	/// <summary>
	/// Both mute flags are reset here, so every new instance starts with sound and music on. A
	/// duplicate instance is destroyed, and the first one survives scene loads.
	/// </summary>
	private void Awake()
	{
		muteSound = false;
		muteMusic = false;
		if(instance == null)
		{
			instance = this;
		}
		else if(instance != this)
		{
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
	}

	public void PlayHitSound()
	{
		PlaySoundEffect(hitSoundEffect);
	}

	public void PlayClickSound()
	{
		PlaySoundEffect(clickSoundEffect);
	}

	public void PlayPlantSound()
	{
		PlaySoundEffect(plantSoundEffect);
	}

	public void PlaySelectSound()
	{
		PlaySoundEffect(selectSoundEffect);
	}

    /// <summary>
    /// This changes no audio that is already playing. It only decides whether later PlaySoundEffect
    /// calls produce sound.
    /// </summary>
    public void SwitchSound()
    {
		muteSound = !muteSound;
    }

    public void SwitchMusic()
    {
		muteMusic = !muteMusic;
		if(muteMusic)
			musicBackground.Stop();
		else
			musicBackground.Play();
    }

    public void PlaySoundEffect(AudioClip audioClip)
    {
		if(!muteSound)
			soundEffect.PlayOneShot(audioClip);
    }

	#endregion
}
