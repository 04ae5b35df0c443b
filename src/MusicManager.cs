/*
 * Routes game audio requests through a scene singleton to four static AudioSource channels: one
 * looping music channel and three effect channels. MusicManager turns numeric clip ids into its
 * inspector-assigned clips, applies the player's music and effect switches from SettingManager,
 * and forces fixed volumes before calling SoundTool. SoundTool scales each volume by a global
 * factor and finds or creates an AudioListener the first time any channel plays. It attaches one
 * AudioSource per channel to that listener's GameObject and reuses it afterwards.
 * MusicManager.Start must run before other code calls GetInstance, since it sets the shared
 * instance and starts the main-menu music.
 */
using UnityEngine;
using System;

public class MusicManager : MonoBehaviour {
	
	/// <summary>
	/// Music ids are matched only inside PlayBGM, and they share the numbers 1 to 3 with the effect
	/// ids, so a value means nothing without the method it is passed to.
	/// </summary>
	public const int BGM_CLIP_ELECTRIC_ROMEO = 1;
	public const int BGM_CLIP_BG = 2;
	public const int BGM_CLIP_MAINMENU = 3;

	/// <summary>
	/// Clips come from the inspector; if one is left empty, PlayBGM with its id passes a null clip
	/// to SoundTool and nothing plays.
	/// </summary>
	public AudioClip bgmClipElectricRomeo;
	public AudioClip bgmClipbg;
	public AudioClip bgmClipmainmenu;


	/// <summary>
	/// Effect ids used by PlaySE; each id plays only on the channels whose switch in PlaySE lists
	/// it.
	/// </summary>
	public const int SE_CLIP_DESTROYING = 1;
	public const int SE_CLIP_FALL_GROUND = 2;
	public const int SE_CLIP_DESTROY = 3;
	public const int SE_CLIP_MAGIC_LIGHT = 4;
	public const int SE_CLIP_MAGIC_FIRE = 5;
	public const int SE_CLIP_MAGIC_YELLOW = 6;
	public const int SE_CLIP_MAGIC_CLOCK = 7;
	public const int SE_CLIP_COMBO_2 = 8;
	public const int SE_CLIP_COMBO_3 = 9;
	public const int SE_CLIP_COMBO_4 = 10;
	public const int SE_CLIP_COMBO_5 = 11;
	public const int SE_CLIP_COMBO_6 = 12;
	public const int SE_CLIP_COMBO_7 = 13;
	public const int SE_CLIP_MGIC_ORIG = 14;
	public const int SE_CLIP_STAGE_COMPLETE = 15;
	public const int SE_CLIP_CHAIN_OUT = 16;
	public const int SE_CLIP_WARNING = 17;
	public const int SE_CLIP_CORNS = 18;
	public const int SE_CLIP_USE_CORNS = 19;
	public const int SE_CLIP_SAND = 20;
	public const int SE_CLIP_ROCK = 21;
	public const int SE_CLIP_COMPLETE = 22;
	public const int SE_CLIP_ICE = 23;

	public AudioClip seClipDestroying;
	public AudioClip seClipFallGround;
	public AudioClip seClipDestroy;
	public AudioClip seMagicLight;
	public AudioClip seMagicFire;
	public AudioClip seMagicYellow;
	public AudioClip seMagicClock;
	public AudioClip seCombo2;
	public AudioClip seCombo3;
	public AudioClip seCombo4;
	public AudioClip seCombo5;
	public AudioClip seCombo6;
	public AudioClip seCombo7;
	public AudioClip seMagicOrig;
	public AudioClip seStageComplete;
	public AudioClip seChainOut;
	public AudioClip seWarning;
	public AudioClip seCorns;
	public AudioClip seUseCorns;
	public AudioClip seSand;
	public AudioClip seRock;
	public AudioClip seComplete;
	public AudioClip seIce;

	/// <summary>
	/// Played by PlayButtonClickSound on the same channel as source-1 effects, so a click and such
	/// an effect cut each other off.
	/// </summary>
	public AudioClip buttonClick;

	/// <summary>
	/// Set in Start; GetInstance returns null until some MusicManager has started, and a later one
	/// replaces it.
	/// </summary>
	private static MusicManager _instance;
	
	/// <summary>
	/// Starts the main-menu music as soon as the component runs; PlayBGM replaces the 100 passed
	/// here.
	/// </summary>
	void Start () {
		_instance = this;
		GetInstance().PlayBGM(BGM_CLIP_MAINMENU,100);
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
	public static MusicManager GetInstance(){
		return _instance;
	}
	/// <summary>
	/// The volume argument is replaced: 100 when music is enabled, 0 when disabled. At 0 the clip
	/// still starts, since PlaySoundBGM accepts volume 0, so SetBGMVolume can later make it audible
	/// without restarting it. An id outside 1 to 3 plays nothing and leaves the current music
	/// running.
	/// </summary>
	public void PlayBGM(int id,int volume){
		if (SettingManager.GetInstance().IsBGMEnable()==false) {
			volume = 0;
		}else{
			volume = 100;
		}
		switch(id){
		case BGM_CLIP_ELECTRIC_ROMEO:
			SoundTool.PlaySoundBGM(bgmClipElectricRomeo, volume, 1f, true);
			break;
		case BGM_CLIP_BG:
			SoundTool.PlaySoundBGM(bgmClipbg, volume, 1f, true);
			break;
		case BGM_CLIP_MAINMENU:
			SoundTool.PlaySoundBGM(bgmClipmainmenu, volume, 1f, true);
			break;
		}
	}
	/// <summary>
	/// Stops only the music channel; effect channels keep playing.
	/// </summary>
	public void StopBGM(){
		SoundTool.StopSound();
	}
	/// <summary>
	/// Stops only the first effect channel, which source 1 and button clicks use; channels 2 and 3
	/// are not touched.
	/// </summary>
	public void StopSound(){
		SoundTool.StopSE();
	}
	
	public void PlaySEPending(int id,int volume){
	}
	/// <summary>
	/// Skipped entirely when effects are disabled, unlike music, which is started silent.
	/// </summary>
	public void PlayButtonClickSound(){
		if (SettingManager.GetInstance().IsSEEnable()==false) {
			return;
		}
		SoundTool.PlaySoundSE(buttonClick, 100, 1f, false);
	}
	
	/// <summary>
	/// Returns without playing when effects are disabled. The volume argument is always overwritten
	/// with 36, which becomes 0.36 on the AudioSource when soundVolume is 1 (36 × 1 / 100). The
	/// source argument picks the channel: 1 uses PlaySoundSE, 2 uses PlaySoundSE2 and 3 uses
	/// PlaySoundSE3, and any other value plays nothing.
	/// </summary>
	public void PlaySE(int id,int volume,int source = 1){
		if (SettingManager.GetInstance().IsSEEnable()==false) {
			return;
		}
		
		volume = 36;
		switch(source){
		case 1:
			// Channel 1 handles just these three ids; any other id is ignored here.
			switch(id){
			case SE_CLIP_DESTROYING:
				SoundTool.PlaySoundSE(seClipDestroying, volume, 1f, false);
				break;
			case SE_CLIP_FALL_GROUND:
				SoundTool.PlaySoundSE(seClipFallGround, volume, 1f, false);
				break;
			case SE_CLIP_DESTROY:
				SoundTool.PlaySoundSE(seClipDestroy, volume, 1f, false);
				break;
			}
			break;
		case 2:
			// Ids missing from this list, such as SE_CLIP_MAGIC_FIRE, the combos and SE_CLIP_SAND,
			// play nothing on channel 2.
			switch(id){
			case MusicManager.SE_CLIP_MAGIC_LIGHT:
				SoundTool.PlaySoundSE2(seMagicLight, volume, 1f, false);
				break;
			case MusicManager.SE_CLIP_STAGE_COMPLETE:
				SoundTool.PlaySoundSE2(seStageComplete, volume, 1f, false);
				break;
			case MusicManager.SE_CLIP_CHAIN_OUT:
				SoundTool.PlaySoundSE2(seChainOut, volume, 1f, false);
				break;
			case MusicManager.SE_CLIP_WARNING:
				SoundTool.PlaySoundSE2(seWarning, volume, 1f, false);
				break;
			case MusicManager.SE_CLIP_CORNS:
				SoundTool.PlaySoundSE2(seCorns, volume, 1f, false);
				break;
			case MusicManager.SE_CLIP_USE_CORNS:
				SoundTool.PlaySoundSE2(seUseCorns, volume, 1f, false);
				break;
			case MusicManager.SE_CLIP_ROCK:
				SoundTool.PlaySoundSE2(seRock, volume, 1f, false);
				break;
			case MusicManager.SE_CLIP_COMPLETE:
				Debug.Log("PlaySE enter 2222 SE_CLIP_COMPLETE");
				SoundTool.PlaySoundSE2(seComplete, volume, 1f, false);
				break;
			case MusicManager.SE_CLIP_ICE:
				SoundTool.PlaySoundSE2(seIce, volume, 1f, false);
				break;
			}
			break;
		case 3:
		// Channel 3 accepts most ids, but not the stage-complete, chain, warning, corns, rock,
		// complete or ice effects, which only channel 2 plays.
		switch(id){
			case MusicManager.SE_CLIP_DESTROYING:
				SoundTool.PlaySoundSE3(seClipDestroying, volume, 1f, false);
				break;
			case MusicManager.SE_CLIP_FALL_GROUND:
				SoundTool.PlaySoundSE3(seClipFallGround, volume, 1f, false);
				break;
			case MusicManager.SE_CLIP_DESTROY:
				SoundTool.PlaySoundSE3(seClipDestroy, volume, 1f, false);
				break;
			case MusicManager.SE_CLIP_MAGIC_LIGHT:
				SoundTool.PlaySoundSE3(seMagicLight, volume, 1f, false);
				break;
			case MusicManager.SE_CLIP_MAGIC_FIRE:
				SoundTool.PlaySoundSE3(seMagicFire, volume, 1f, false);
				break;
			case MusicManager.SE_CLIP_MAGIC_YELLOW:
				SoundTool.PlaySoundSE3(seMagicYellow, volume, 1f, false);
				break;
			case MusicManager.SE_CLIP_MAGIC_CLOCK:
				SoundTool.PlaySoundSE3(seMagicClock, volume, 1f, false);
				break;
			case MusicManager.SE_CLIP_COMBO_2:
				SoundTool.PlaySoundSE3(seCombo2, volume, 1f, false);
				break;
			case MusicManager.SE_CLIP_COMBO_3:
				SoundTool.PlaySoundSE3(seCombo3, volume, 1f, false);
				break;
			case MusicManager.SE_CLIP_COMBO_4:
				SoundTool.PlaySoundSE3(seCombo4, volume, 1f, false);
				break;
			case MusicManager.SE_CLIP_COMBO_5:
				SoundTool.PlaySoundSE3(seCombo5, volume, 1f, false);
				break;
			case MusicManager.SE_CLIP_COMBO_6:
				SoundTool.PlaySoundSE3(seCombo6, volume, 1f, false);
				break;
			case MusicManager.SE_CLIP_COMBO_7:
				SoundTool.PlaySoundSE3(seCombo7, volume, 1f, false);
				break;
			case MusicManager.SE_CLIP_MGIC_ORIG:
				SoundTool.PlaySoundSE3(seMagicOrig, volume, 1f, false);
				break;
			case MusicManager.SE_CLIP_SAND:
				SoundTool.PlaySoundSE3(seSand, volume, 1f, false);
				break;
			}
			break;
		}
		
		
	}

	/// <summary>
	/// Any positive volume is forced to 0.36, so 0.8 and 0.1 both become (int)(0.36 × 100) = 36 and
	/// an AudioSource volume of 0.36, while zero passes through and mutes. Only the first effect
	/// channel changes; channels 2 and 3 keep the volume they were given when they last played.
	/// </summary>
	public static void SetSoundVolume(float volume)
	{
		Debug.Log("SetSoundVolume  volume=" + volume);
		if (volume > 0) {
			volume = 0.36f;
		}
		SoundTool.setVolumeSE((int)(volume * 100));
	}
	
	/// <summary>
	/// Same rule as SetSoundVolume, applied to the music channel: a positive value becomes 36
	/// percent, and zero silences music started by PlayBGM without stopping it.
	/// </summary>
	public static void SetBGMVolume(float volume)
	{
		Debug.Log("SetBGMVolume  volume=" + volume);
		if (volume > 0) {
			volume = 0.36f;
		}
		SoundTool.setVolumeBGM((int)(volume * 100));
	}
	
}


/// <summary>
/// Holds one lazily created AudioSource per channel, so each channel plays one clip at a time and a
/// new Play call on it replaces the current clip.
/// </summary>
public static class SoundTool{

	/// <summary>
	/// Cached after the first successful lookup or creation and shared by all four channels.
	/// </summary>
	private static AudioListener mListener;
	
	private static AudioSource sourceBGM;
	private static AudioSource sourceSE;
	private static AudioSource sourceSE2;
	private static AudioSource sourceSE3;
	
	
	/// <summary>
	/// Global multiplier that every Play method applies to the incoming 0 to 100 volume; changing
	/// it does not alter sources already playing.
	/// </summary>
	static float mGlobalVolume = 1f;
	static float _seVolume = 0;
	static float _bgmVolume = 0;

	/// <summary>
	/// The setter only stores the new value; nothing else reacts to it.
	/// </summary>
	public static float soundVolume
	{
		get { return mGlobalVolume; }
		set {
			if (mGlobalVolume != value)
			{
				mGlobalVolume = value;
			}
		}
	}

	public static AudioSource PlaySoundBGM (AudioClip clip, float volume, float pitch, bool loop)
	{
		volume *= soundVolume;

		// Unlike the effect methods, this one allows volume 0, so music can start muted and be
		// raised later.
		if (clip != null && volume >= 0)
		{
			// Lookup order is any existing AudioListener, then a new one on Camera.main, then a
			// new one on any camera. With no camera in the scene nothing plays, null is returned,
			// and the search is repeated on the next call.
			if (mListener == null)
			{
				mListener = UnityEngine.Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;

				if (mListener == null)
				{
					Camera cam = Camera.main;

					if (cam == null)
						cam = UnityEngine.Object.FindObjectOfType(typeof(Camera)) as Camera;

					if (cam != null)
						mListener = cam.gameObject.AddComponent<AudioListener>();
				}
			}

			if (mListener != null)
			{
				// The source is created once and reused, so later calls restart the same component
				// with a new clip.
				if (sourceBGM == null)
				{
					sourceBGM = mListener.gameObject.AddComponent<AudioSource>();
				}

				sourceBGM.pitch = pitch;
				if (loop) {
					sourceBGM.loop = true;
				}else{
					sourceBGM.loop = false;
				}
				sourceBGM.clip = clip;
				// Converts the 0 to 100 scale to the AudioSource range of 0 to 1, so 100 becomes
				// 1.0.
				sourceBGM.volume = volume/100;
				Debug.Log("PlaySoundBGM  sourceBGM.volume=" + sourceBGM.volume);
				sourceBGM.Play();
			
				return sourceBGM;

			}
		}
		return null;
	}

	/// <summary>
	/// Same steps as PlaySoundBGM on the third effect channel, except that volume must exceed 0.01
	/// and loop is always off whatever the argument says.
	/// </summary>
	public static AudioSource PlaySoundSE3 (AudioClip clip, float volume, float pitch, bool loop)
	{
		volume *= soundVolume;

		if (clip != null && volume > 0.01f)
		{
			if (mListener == null)
			{
				mListener = UnityEngine.Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;

				if (mListener == null)
				{
					Camera cam = Camera.main;

					if (cam == null)
						cam = UnityEngine.Object.FindObjectOfType(typeof(Camera)) as Camera;

					if (cam != null)
						mListener = cam.gameObject.AddComponent<AudioListener>();
				}
			}

			if (mListener != null)
			{
				if (sourceSE3 == null)
				{
					sourceSE3 = mListener.gameObject.AddComponent<AudioSource>();
				}

				sourceSE3.pitch = pitch;
				sourceSE3.loop = false;
				
				sourceSE3.clip = clip;
				sourceSE3.volume = volume/100;

				sourceSE3.Play();

				return sourceSE3;
			}
		}
		return null;
	}

	/// <summary>
	/// Second effect channel, with the same listener lookup and volume rule as PlaySoundSE3.
	/// </summary>
	public static AudioSource PlaySoundSE2 (AudioClip clip, float volume, float pitch, bool loop)
	{
		volume *= soundVolume;
		
		if (clip != null && volume > 0.01f)
		{
			if (mListener == null)
			{
				mListener = UnityEngine.Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
				
				if (mListener == null)
				{
					Camera cam = Camera.main;
					
					if (cam == null)
						cam = UnityEngine.Object.FindObjectOfType(typeof(Camera)) as Camera;
					
					if (cam != null)
						mListener = cam.gameObject.AddComponent<AudioListener>();
				}
			}
			
			if (mListener != null)
			{
				if (sourceSE2 == null)
				{
					sourceSE2 = mListener.gameObject.AddComponent<AudioSource>();
				}
								
				sourceSE2.pitch = pitch;
				sourceSE2.loop = false;
				
				sourceSE2.clip = clip;
				sourceSE2.volume = volume/100;
				
				sourceSE2.Play();
				
				return sourceSE2;
			}
		}
		return null;
	}
	
	/// <summary>
	/// First effect channel, shared by PlaySE source 1 and the button click; SetSoundVolume and
	/// StopSE act only on this one.
	/// </summary>
	public static AudioSource PlaySoundSE (AudioClip clip, float volume, float pitch, bool loop)
	{
		volume *= soundVolume;

		if (clip != null && volume > 0.01f)
		{
			if (mListener == null)
			{
				mListener = UnityEngine.Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;

				if (mListener == null)
				{
					Camera cam = Camera.main;

					if (cam == null)
						cam = UnityEngine.Object.FindObjectOfType(typeof(Camera)) as Camera;

					if (cam != null)
						mListener = cam.gameObject.AddComponent<AudioListener>();
				}
			}

			if (mListener != null)
			{
				if (sourceSE == null)
				{
					sourceSE = mListener.gameObject.AddComponent<AudioSource>();
				}

				sourceSE.pitch = pitch;
				sourceSE.loop = false;
				
				sourceSE.clip = clip;
				sourceSE.volume = volume/100;

				sourceSE.Play();

				return sourceSE;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Takes a 0 to 100 value and does nothing if music has never been played, because the source
	/// does not exist yet.
	/// </summary>
	public static void setVolumeBGM(int volume) {
		Debug.Log("SoundTool setVolumeBGM  volume=" + volume);
		if (sourceBGM != null) {
			Debug.Log("SoundTool setVolumeBGM  sourceBGM!=null");
			sourceBGM.volume =  (float)volume/100;
			Debug.Log("PlaySoundBGM  sourceBGM.volume=" + sourceBGM.volume);
		}
	}
	
	/// <summary>
	/// Adjusts only sourceSE, and only once a first effect has created it.
	/// </summary>
	public static void setVolumeSE(int volume) {
		if (sourceSE != null) {
			sourceSE.volume =  (float)volume/100;
		}
	}

	public static void StopSound(){
		if (sourceBGM != null) {
			Debug.Log("stop bgm.");
			sourceBGM.Stop();
		}
	}

	public static void StopSE(){
		if (sourceSE != null) {
			sourceSE.Stop();
		}
	}
}
