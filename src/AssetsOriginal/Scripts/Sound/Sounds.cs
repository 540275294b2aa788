/*
 * Plays one-shot sound effects from two clip arrays and runs music chosen at random from an index
 * range of musicPack. Each Update moves the music through its states. A requested switch ramps the
 * volume down over 0.25 s and stops the track. When nothing is playing, a 0.1 s delay runs down
 * and then a random track from minRange to maxRange starts. fadeIn and fadeOut move fadeIv by a
 * fixed step each frame. Outside a switch, the music volume is musicVolume * fadeIv *
 * MAX_MUSIC_VOL.
 */
using System;
using UnityEngine;

public class Sounds : MonoBehaviour
{
	public enum SoundPack
	{
		BASE,
		OCASION
	}

	public AudioSource audioSource;
	public AudioSource musicSource;
	public AudioClip[] soundsPack1;
	public AudioClip[] soundsPack2;
	public AudioClip[] musicPack;
	public static float MAX_MUSIC_VOL = 1f;
	public static float MAX_SOUND_VOL = 1f;
	public bool allowMusic = true;
	float soundVolume = 1f;
	float musicVolume = 1f;
	/// <summary>
	/// Fixed step per frame, so a full fade takes about 44 frames whatever the frame rate.
	/// </summary>
	float constDelta = 0.023f;
	/// <summary>
	/// While either bound is -1, no music has been requested and UpdateMusic does nothing.
	/// </summary>
	int minRange = -1;
	int maxRange = -1;
	int currentIdx = -1;
	float fadeIv = 1f;
	private static Sounds c_Instance = null;
	public static bool playSFXinternal = true;
	float delayStart;
	bool switchMusic;
	float musicSwitcher;
	bool fadeOut;
	bool fadeIn;

	public static Sounds Get()
	{
		if (c_Instance == null) {
			c_Instance = (Sounds)FindObjectOfType(typeof(Sounds));
		}
		
		return c_Instance;
	}

	void Start()
	{
		InitInstance();
		delayStart = 0.1f;
		UpdateMusic();
	}

	void Update()
	{
		UpdateMusic();
	}

	public void InitInstance()
	{
		c_Instance = this;
		LoadData();
		print("Sounds initilized");
	}

	/// <summary>
	/// The enum value is the index into the matching clip array.
	/// </summary>
	public static void PlaySound(SoundsEnum id)
	{
		Get().PlaySoundId(SoundPack.BASE, (int)id);
	}
	
	public static void PlaySound(SoundsEnum2 id)
	{
		Get().PlaySoundId(SoundPack.OCASION, (int)id);
	}

	public void PlaySoundId(SoundPack soundPack, int id)
	{
		if (soundPack == SoundPack.BASE) {
			audioSource.PlayOneShot(soundsPack1[id]);
		}
		else if (soundPack == SoundPack.OCASION) {
			audioSource.PlayOneShot(soundsPack2[id]);
		}
	}

	public void UpdateMusic()
	{
		if (allowMusic == true && minRange != -1 && maxRange != -1) {
			
			if (switchMusic) {
				// musicSwitcher reaches 1 after 0.25 s, scaling the volume by (1 - musicSwitcher).
				musicSwitcher += 4.0f * Time.deltaTime;
				
				if (musicSwitcher < 1.0f) {
					musicSource.volume = GetMusicMagnitude() * (1.0f - musicSwitcher);
				}
				else {
					if (musicSource.isPlaying) {
						musicSource.Stop();
					}

					switchMusic = false;
					fadeOut = false;
					// Once stopped, the next track fades in from 0.
					fadeIn = true;
					fadeIv = 0.0f;
					musicSource.volume = GetMusicMagnitude();  
				}
			}
			else {
				if (musicSource.isPlaying == false) {
					if (delayStart > 0f) {
						delayStart -= Time.deltaTime;
						return;
					}
					
					// The integer Random.Range excludes its upper bound, hence the +1; a range of
					// 2..4 picks 2, 3 or 4.
					currentIdx = UnityEngine.Random.Range(minRange, maxRange + 1);
					musicSource.clip = musicPack[currentIdx];
					musicSource.Play();
					delayStart = 0.1f;
				}
				else {
					if (fadeOut) {
						if (fadeIv > 0f) {
							fadeIv -= constDelta;
							
							if (fadeIv <= 0f) {
								fadeIv = 0f;
								fadeOut = false;
							}

							musicSource.volume = GetMusicMagnitude();   
						}
					}
					else if (fadeIn) {
						if (fadeIv < 1.0f) {
							fadeIv += constDelta;

							if (fadeIv >= 1.0f) {
								fadeIn = false;
								fadeIv = 1.0f;
							}
							
							musicSource.volume = GetMusicMagnitude();
						}
					}
				}
			}
		}
	}

	public void SetSoundVol(float v, bool save)
	{
		soundVolume = v;
		audioSource.volume = MAX_SOUND_VOL * v;
		
		if (save) {
			SaveData();
		}
	}

	public void SetMusicVol(float v, bool save)
	{
		musicVolume = v;
		// Sets the raw volume and then applies the fade factor.
		musicSource.volume = v;
		
		if (save) {
			SaveData();
		}

		musicSource.volume = GetMusicMagnitude();
	}

	float GetMusicMagnitude()
	{
		return musicVolume * fadeIv * MAX_MUSIC_VOL;
	}
	
	public float GetSoundVolume()
	{
		return soundVolume;
	}

	public float GetMusicVolume()
	{
		return musicVolume;
	}

	public void LoadData()
	{
		// First run: a missing key reads as 0, so both volumes are stored as 1.
		if (PlayerPrefs.GetInt("sound_init") == 0) {
			PlayerPrefs.SetFloat("soundfx", 1.0f);
			PlayerPrefs.SetFloat("music", 1.0f);
			PlayerPrefs.SetInt("sound_init", 1);
		}
		
		soundVolume = PlayerPrefs.GetFloat("soundfx");
		musicVolume = PlayerPrefs.GetFloat("music");
		
		SetMusicVol(musicVolume, false);
		SetSoundVol(soundVolume, false);
	}

	public void SaveData()
	{
		PlayerPrefs.SetFloat("soundfx", soundVolume);
		PlayerPrefs.SetFloat("music", musicVolume);
	}

	public void PlayMusic(int rangeMin, int rangeMax)
	{
		// Switches only when the current track lies outside the new range; otherwise it keeps
		// playing and fades in.
		if (currentIdx < rangeMin || currentIdx > rangeMax) {
			switchMusic = true;
			musicSwitcher = 0.0f;
		}
		minRange = rangeMin;
		maxRange = rangeMax;
		fadeOut = false;
		fadeIn = true;
	}

	public void PlayMusic(int trackNr)
	{
		if (trackNr != currentIdx) {
			switchMusic = true;
			musicSwitcher = 0.0f;
		}
		minRange = trackNr;
		maxRange = trackNr;
		fadeOut = false;
		fadeIn = true;
	}
	
	public void FadeOutMusic()
	{
		fadeOut = true;
		fadeIn = false;
	}

	public void FadeInMusic()
	{
		fadeIn = true;
		fadeOut = false;
	}
}
