/*
 * Routes game audio through a fixed set of channels taken from an AudioContainer in Initialize:
 * two looping ambient music sources, a primary and an alternate voice-over source, and a pool of
 * effect sources. Initialize must run first, because until it does every validity check fails and
 * every play or queue call returns false. The public Play and Queue overloads fill in defaults
 * (priority 10, a 0.3 second queue gap, and a volume parsed from a "-Vnn" clip-name suffix). They
 * then funnel into VoiceOver, AddVOToQueue, PlayAmbientMusic or FX, which check the global enable
 * flags in StateInformation before handing the clip to a source. Effect playback takes an idle
 * pool source or, failing that, the one with the oldest clip. StopVOFX and StopAllVOFX apply the
 * same stop call to both voice channels and to every effect source, filtered by sender or clip
 * name.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public static class Audio
{
	/// <summary>
	/// True once Initialize has copied the container's sources; AudioContainer reads it in Awake to
	/// detect a second container.
	/// </summary>
	public static bool Initialized { get { return audioSourcesInitialized; } }

	// Private Statics

	private static bool audioSourcesInitialized = false;

	/// <summary>
	/// Scene and game music are separate channels, so one track of each can be started, faded,
	/// stopped and given a volume independently.
	/// </summary>
	private static DualAudioSource _SourceAmbientScene;
	private static DualAudioSource _SourceAmbientGame;
	/// <summary>
	/// The primary and alternate voice-over channels; primaryVOChannel arguments and
	/// GetCurrentFinishAt channel numbers 1 and 2 choose between them.
	/// </summary>
	private static VOAudioSource sourceVO;
	private static VOAudioSource sourceVOAlternate;
	/// <summary>
	/// Pool of effect sources built by AudioContainer.Awake; with the default MaxAudioSources of 10
	/// it holds 6 sources.
	/// </summary>
	private static FXAudioSource[] sourceFX;

	/// <summary>
	/// Kept to reach the generic clip arrays, the LastGoodWork and LastWrong indices, and as the
	/// host object for FadeMusic components.
	/// </summary>
	private static AudioContainer audioContainer;

	private const int DEFAULT_PRIORITY = 10;


	/// <summary>
	/// Scratch field that the random play and queue methods overwrite on every call.
	/// </summary>
	private static AudioClip randomClip;

	// Used for getting a usable FX Audio Source
	private static FXAudioSource tempFXSource;
	private static FXAudioSource retrievedFXSource;

	/// <summary>
	/// fxCounter is a round-robin cursor that persists between searches; fxSourceFound, counter and
	/// allowPriorityCheck are reset by SelectFXSource on each call.
	/// </summary>
	private static int fxCounter = 0;
	private static bool fxSourceFound = false;
	private static int counter = 0;
	private static int tempFX = 0;
	private static bool allowPriorityCheck = false;

	// Used for default vo choices
	private static int defaultLastIndex = -1;

	// Used to get the volume id from the file name
	private static int volSpot;
	private static string volString;
	private static bool volParsed;
	private static int volInt;


	/// <summary>
	/// Only the first call takes effect; a later call with another container is ignored and the
	/// first container's sources stay in use.
	/// </summary>
	public static void Initialize(AudioContainer initialAudioContainer)
	{
		if (!audioSourcesInitialized)
		{
			audioContainer = initialAudioContainer;

			_SourceAmbientScene = audioContainer._AmbientAudioSourceOne;
			_SourceAmbientGame = audioContainer._AmbientAudioSourceTwo;


			sourceVO = initialAudioContainer.VOAudioSourceOne;
			sourceVOAlternate = initialAudioContainer.VOAudioSourceTwo;
			sourceFX = audioContainer.FXAudioSources;

			audioSourcesInitialized = true;
		}
	}

	/// <summary>
	/// Reads two characters after the last "-V" as a percentage: "Door-V75" gives "75" and 0.75,
	/// and "Door-V05" gives 0.05. Because only two digits are read, "Door-V100" gives "10" and 0.1.
	/// </summary>
	private static float GetVolume(string audioName) {

		volSpot = audioName.LastIndexOf("-V");
		// A missing "-V" (index -1), a "-V" at the very start (index 0), or fewer than two
		// characters after it all fall back to full volume. For example, "Door-V7" has length 7
		// and index 4, and 4 + 4 = 8 > 7.
		if (volSpot <= 0 || audioName.Length < (volSpot + 4)) {
			return 1.0f;
		} else {
			volString = audioName.Substring(volSpot + 2, 2);
			volParsed = int.TryParse(volString, out volInt);
			if (volParsed) {
				return volInt / 100.0f;
			} else {
				return 1.0f;
			}
		}

	}

	/// <summary>
	/// Returns the first pool source that is not playing; if every source is busy it steals the one
	/// whose GetClipAge is largest. An empty pool returns null, which makes FX return false.
	/// </summary>
	private static FXAudioSource SelectFXSource(int priority)
	{
		FXAudioSource output = null;
		
		// Resets the shared search state that GetNextAvailableSFXSource reads, so that method
		// depends on this reset running before it.
		fxSourceFound = false;
		counter = 0;
		allowPriorityCheck = false;

		// Among available audio sources, choose one that isn't playing to play clip
		foreach (FXAudioSource source in sourceFX)
		{
			if (!source.IsPlaying)
			{
				output = source;
				return output;
			}
		}

		if (output == null)
		{
			// Starting below any real age ensures the first busy source is always taken as the
			// initial candidate.
			float maxAge = float.MinValue;
			foreach (FXAudioSource source in sourceFX)
			{
				if (source.GetClipAge() > maxAge)
				{
					output = source;
					maxAge = source.GetClipAge();
				}
			}
		}

		return output;
	}

	/// <summary>
	/// Walks the pool from the round-robin cursor in two passes of sourceFX.Length steps each. The
	/// first pass accepts only an idle source; the second accepts a busy one by priority. After 2 ×
	/// Length steps without a match it returns null, so with 6 sources it gives up after 12 checks.
	/// </summary>
	private static FXAudioSource GetNextAvailableSFXSource(int priority)
	{
		while (!fxSourceFound)
		{
			// Allow priority check.
			if (counter == sourceFX.Length)
			{
				allowPriorityCheck = true;
			}

			// If no sources are available, return NULL
			if (counter == sourceFX.Length * 2)
			{
				return null;
			}

			// Loop through sounds
			tempFX = fxCounter;
			// The cursor moves on before the candidate is tested, so the next search starts after
			// this one. With 6 sources and fxCounter at 5, index 5 is checked and the cursor wraps
			// to 0.
			fxCounter++;
			if (fxCounter >= sourceFX.Length)
			{
				fxCounter = 0;
			}

			// If this is the first pass, use only non-playing sound
			if (!allowPriorityCheck)
			{
				if (!sourceFX[tempFX].IsPlaying)
				{
					retrievedFXSource = sourceFX[tempFX];
					fxSourceFound = true;
				}
				// If this is the second pass, check priority and only use lower priority clips
			}
			else if (!sourceFX[tempFX].Locked && sourceFX[tempFX].Priority > priority)
			{
				retrievedFXSource = sourceFX[tempFX];
				fxSourceFound = true;
			}

			counter++;
		}

		return retrievedFXSource;
	}

	/// <summary>
	/// Voice-over is refused while StateInformation.EnableVO is off, before the shared clip checks.
	/// </summary>
	private static bool VOValid(AudioClip clip)
	{
		if (!StateInformation.EnableVO) return false;
		return SoundValid(clip);
	}

	private static bool FXValid(AudioClip clip)
	{
		if (!StateInformation.EnableSounds)	return false;
		return SoundValid(clip);
	}

	/// <summary>
	/// A clip with zero length is treated like a null clip, and everything is refused before
	/// Initialize has run.
	/// </summary>
	private static bool SoundValid(AudioClip clip)
    {
        if (!audioSourcesInitialized)
        {
            return false;
        }
        // Return false if clip is null or empty
        if (clip == null)
        {
            return false;
        }
        if (clip.length == 0)
        {
            return false;
        }

        return true;
    }

	/// <summary>
	/// Same checks as SoundValid, but gated on the music flag instead of the voice or effects
	/// flags.
	/// </summary>
	private static bool AmbientValid(AudioClip clip){
		if (!audioSourcesInitialized)
		{
			return false;
		}
		// Return false if clip is null or empty
		if (clip == null || !StateInformation.EnableMusic)
		{
			return false;
		}
		if (clip.length == 0)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Reports the channel's Active flag rather than IsPlaying.
	/// </summary>
	public static bool IsVOPlaying
	{
		get
		{
			return sourceVO.Active;
		}
	}

    public static bool IsAlternateVOPlaying
    {
        get
        {
            return sourceVOAlternate.Active;
        }
    }

	public static bool PlayVO(AudioClip clip, GameObject sender)
	{
		return VoiceOver(sourceVO, clip, sender);
	}

	/// <summary>
	/// With interruptSame false, a request for the clip already playing on the primary channel
	/// returns false without touching it. With interruptSame true, VoiceOver restarts it.
	/// </summary>
	public static bool PlayVO(AudioClip clip, GameObject sender, bool interruptSame)
	{
		if (!interruptSame)
			if (sourceVO.audio.clip == clip)
				if (sourceVO.IsPlaying)
					return false;

		return VoiceOver(sourceVO, clip, sender, interruptSame);
	}

	public static bool PlayVOAlternate(AudioClip clip, GameObject sender)
	{
		return VoiceOver(sourceVOAlternate, clip, sender);
	}

	/// <summary>
	/// The repeat check runs before validation, and the queue is cleared before Play, so a direct
	/// play replaces any clips waiting on that channel.
	/// </summary>
	private static bool VoiceOver(VOAudioSource source, AudioClip clip, GameObject sender, bool interruptSame = false)
    {


		// A clip already playing on this channel is restarted only when interruptSame is asked
		// for.
		if (!interruptSame && source.IsClipPlaying(clip))
		{
			return false;
		}

		if (!VOValid(clip))
		{
			return false;
		}

        if (showDebugInfo)
        {
            // GetVolume is evaluated for the log text as well as for Play, so the logged volume
            // matches the one used.
            DebugText.Log("AudioManager - Playing VO: \t\"" + clip.name + "\"" + " \t@ " + sender + " (Volume: " + GetVolume(clip.name) + ")\n");
        }

		source.ClearQueue();
		source.Play(clip, GetVolume(clip.name), sender);

		return true;
	}

	/// <summary>
	/// The gap is passed to the channel's queue with the clip; the overloads without a gap use 0.3
	/// seconds.
	/// </summary>
	public static bool QueueVO(AudioClip clip, GameObject sender, float gap)
	{
		return AddVOToQueue(sourceVO, clip, gap, sender);
	}

	public static bool QueueVO(AudioClip clip, GameObject sender)
	{
		return AddVOToQueue(sourceVO, clip ,0.3f, sender);
	}

	public static bool QueueVOAlternate(AudioClip clip, GameObject sender, float gap)
	{
		return AddVOToQueue(sourceVOAlternate, clip, gap, sender);
	}

	public static bool QueueVOAlternate(AudioClip clip, GameObject sender)
	{
		return AddVOToQueue(sourceVOAlternate, clip , 0.3f, sender);
	}


    /// <summary>
    /// Unlike VoiceOver, this neither clears the queue nor checks for a repeat, so the same clip
    /// can be queued more than once.
    /// </summary>
    private static bool AddVOToQueue(VOAudioSource source, AudioClip clip, float gap, GameObject sender)
	{
		if (!VOValid(clip))
		{
			return false;
		}

		source.AddToQueue(clip, GetVolume(clip.name), gap, sender);

		return true;
	}

	public static void PlayAmbientScene(AudioClip clip, float volume)
	{
		PlayAmbientMusic(_SourceAmbientScene, clip, volume);
	}

    public static void PlayAmbientScene(AudioClip clip)
    {
        PlayAmbientMusic(_SourceAmbientScene, clip);
    }

    /// <summary>
    /// Restarts whatever clip the scene channel already holds, keeping its current volume and loop
    /// setting.
    /// </summary>
    public static void PlayAmbientScene()
    {
        if (_SourceAmbientScene.Clip != null)
        {
            if (AmbientValid(_SourceAmbientScene.Clip))
            {
                _SourceAmbientScene.Play();
            }
        }
    }

    /// <summary>
    /// clip.length is read before any validation, so clip must not be null. clipLength is set even
    /// when music is disabled and nothing plays.
    /// </summary>
    public static void PlayAmbientGame(AudioClip clip, float volume, out float clipLength)
    { 
        clipLength = clip.length;
        PlayAmbientMusic(_SourceAmbientGame, clip, volume);
    }

    public static void PlayAmbientGame(AudioClip clip, float volume)
    {
        PlayAmbientMusic(_SourceAmbientGame, clip, volume);
    }
    public static void PlayAmbientGame(AudioClip clip)
    {
        PlayAmbientMusic(_SourceAmbientGame, clip);
    }

    public static void PlayAmbientGame()
    {
        if (_SourceAmbientGame.Clip != null)
        {
            if (AmbientValid(_SourceAmbientGame.Clip))
            {
                _SourceAmbientGame.Play();
            }
        }
    }

	public static void FadeAmbientGame(float volumeTo, float duration)
	{
		FadeSource(_SourceAmbientGame, volumeTo, duration);
	}

	public static void FadeAmbientScene(float volumeTo, float duration)
	{
		FadeSource(_SourceAmbientScene, volumeTo, duration);
	}

    
    /// <summary>
    /// Each call adds a new FadeMusic component to the container's object to carry out the fade.
    /// Nothing happens before Initialize has set audioContainer.
    /// </summary>
    static void FadeSource(DualAudioSource source, float volumeTo, float duration)
	{
        if (audioContainer != null)
        {
            FadeMusic script = audioContainer.gameObject.AddComponent<FadeMusic>();
            script.Initialize(volumeTo, source, duration);
        }
    }

    

    /// <summary>
    /// The volume comes from the clip name, which is read before AmbientValid runs, so clip must
    /// not be null here.
    /// </summary>
    private static DualAudioSource PlayAmbientMusic(DualAudioSource source, AudioClip clip)
	{
		return PlayAmbientMusic(source, clip, GetVolume(clip.name));
	}

	/// <summary>
	/// Returns the source it started, or null when the clip is refused; a refused clip leaves any
	/// current music playing.
	/// </summary>
	private static DualAudioSource PlayAmbientMusic(DualAudioSource source, AudioClip clip, float volume)
	{
		if (!AmbientValid(clip))
		{
			return null;
		}

		// The running track is stopped before its volume and clip are replaced, then the new clip
		// restarts from its beginning.
		if (source.IsPlaying)
		{
			// Stop the music
			source.Stop();
		}
		
		source.Volume = volume;
		source.Clip = clip;

		// Every ambient clip started through this method loops until it is stopped or replaced.
		source.Loop = true;
		source.Play();
		return source;
	}

	public static bool PlayFX(AudioClip clip, GameObject sender, bool looping, int priority, bool locked)
	{
		return FX(clip, sender, priority, locked, looping);
	}

	public static bool PlayFX(AudioClip clip, GameObject sender, bool looping, int priority)
	{
		// The looping flag is passed as both locked and looping, so a looping clip started here is
		// also locked. The same holds in the overloads at 417 and 422 and in the random overloads
		// that omit locked.
		return FX(clip, sender, priority, looping, looping);
	}

	public static bool PlayFX(AudioClip clip, GameObject sender, bool looping, bool locked)
	{
		return FX(clip, sender, DEFAULT_PRIORITY, locked, looping);
	}

    public static bool PlayFX(AudioClip clip, GameObject sender, bool looping, float volume)
    {
        return FX(clip, sender, DEFAULT_PRIORITY, looping, looping, volume);
    }

	public static bool PlayFX(AudioClip clip, GameObject sender, bool looping)
	{
		return FX(clip, sender, DEFAULT_PRIORITY, looping, looping);
	}

	public static bool PlayFX(AudioClip clip, GameObject sender)
	{
		return FX(clip, sender, DEFAULT_PRIORITY, false, false);
	}

    public static bool PlayFX(AudioClip clip, GameObject sender, float volume)
    {
        return FX(clip, sender, DEFAULT_PRIORITY, false, false, volume);
    }


	/// <summary>
	/// Validates, optionally logs, takes a source from SelectFXSource and plays at the name-derived
	/// volume. It returns false when effects are off, the clip is empty, or the pool is empty.
	/// </summary>
	private static bool FX(AudioClip clip, GameObject sender, int priority, bool locked, bool looping)
	{
		if (!FXValid(clip))
		{
			return false;
		}
	

		if (showDebugInfo)
		{
			DebugText.Log("AudioManager - Playing FX: \t\"" + clip.name + "\"" + " \t@ " + sender + " (Volume: " + GetVolume(clip.name) + ") (Looping:" + looping + ")\n");
		}

		tempFXSource = SelectFXSource(priority);

		if (tempFXSource != null)
		{
			tempFXSource.Play(clip, GetVolume(clip.name), looping, locked, priority, sender);
			return true;
		}

		return false;

	}

    /// <summary>
    /// The explicit volume replaces the "-Vnn" name suffix, and this path writes no debug log.
    /// </summary>
    private static bool FX(AudioClip clip, GameObject sender, int priority, bool locked, bool looping, float volume)
    {
        if (!FXValid(clip))
        {
            return false;
        }

        tempFXSource = SelectFXSource(priority);

        if (tempFXSource != null)
        {
            tempFXSource.Play(clip, volume, looping, locked, priority, sender);
            return true;
        }

        return false;

    }

	/// <summary>
	/// lastIndex is passed by ref, so any index RandomElement writes back reaches the caller's
	/// variable. clipLength is read from the chosen clip before validation, so it is set even when
	/// the method returns false.
	/// </summary>
	public static bool PlayRandomVO(AudioClip[] clipsToChooseFrom, GameObject sender, bool primaryVOChannel, ref int lastIndex, out float clipLength)
	{
		randomClip = RandomE.RandomElement(clipsToChooseFrom, ref lastIndex);
        clipLength = randomClip.length;

        if (!VOValid(randomClip))
		{
			return false;
		}

		if (primaryVOChannel)
		{
			sourceVO.ClearQueue();
			sourceVO.Play(randomClip, GetVolume(randomClip.name), sender);
		}
		else
		{
			sourceVOAlternate.ClearQueue();
			sourceVOAlternate.Play(randomClip, GetVolume(randomClip.name), sender);
		}

		return true;
	}

    public static bool PlayRandomVO(AudioClip[] clipsToChooseFrom, GameObject sender, bool primaryVOChannel, ref int lastIndex)
    {
        float garbage;
        return PlayRandomVO(clipsToChooseFrom, sender, primaryVOChannel, ref lastIndex, out garbage);
    }

    public static bool PlayRandomVO(AudioClip[] clipsToChooseFrom, GameObject sender, bool primaryVOChannel, out float clipLength)
    {

        // The overloads without lastIndex reset defaultLastIndex to -1 on every call, so no
        // previous choice carries over between calls.
        defaultLastIndex = -1;
        return PlayRandomVO(clipsToChooseFrom, sender, primaryVOChannel, ref defaultLastIndex, out clipLength);

    }

    public static bool PlayRandomVO(AudioClip[] clipsToChooseFrom, GameObject sender, bool primaryVOChannel)
    {
        defaultLastIndex = -1;
        float garbage;
        return PlayRandomVO(clipsToChooseFrom, sender, primaryVOChannel, ref defaultLastIndex, out garbage);

    }


	/// <summary>
	/// Queues on the chosen channel with the given gap; the channel's existing queue is kept.
	/// </summary>
	public static bool QueueRandomVO(AudioClip[] clipsToChooseFrom, GameObject sender, bool primaryVOChannel, float gap, ref int lastIndex)
	{

		randomClip = RandomE.RandomElement(clipsToChooseFrom, ref lastIndex);

		if (!VOValid(randomClip))
		{
			return false;
		}

		if (primaryVOChannel)
		{
			sourceVO.AddToQueue(randomClip, GetVolume(randomClip.name), gap, sender);
		}
		else
		{
			sourceVOAlternate.AddToQueue(randomClip, GetVolume(randomClip.name), gap, sender);
		}

		return true;
	}

    public static bool QueueRandomVO(AudioClip[] clipsToChooseFrom, GameObject sender, bool primaryVOChannel, float gap)
    {

        defaultLastIndex = -1;
        return QueueRandomVO(clipsToChooseFrom, sender, primaryVOChannel, gap, ref defaultLastIndex);

    }

    public static bool QueueRandomVO(AudioClip[] clipsToChooseFrom, GameObject sender, bool primaryVOChannel, ref int lastIndex)
    {

        defaultLastIndex = -1;
        return QueueRandomVO(clipsToChooseFrom, sender, primaryVOChannel, 0.3f, ref lastIndex);

    }

    public static bool QueueRandomVO(AudioClip[] clipsToChooseFrom, GameObject sender, bool primaryVOChannel)
    {
        defaultLastIndex = -1;
        return QueueRandomVO(clipsToChooseFrom, sender, primaryVOChannel, 0.3f, ref defaultLastIndex);
    }

	

	/// <summary>
	/// The caller's lastIndex is passed to RandomElement by ref before the shared FX path runs.
	/// </summary>
	public static bool PlayRandomFX(AudioClip[] clipsToChooseFrom, GameObject sender, ref int lastIndex, bool looping, int priority, bool locked)
    {

		randomClip = RandomE.RandomElement(clipsToChooseFrom, ref lastIndex);

		return FX(randomClip, sender, priority, locked, looping);

    }

	public static bool PlayRandomFX(AudioClip[] clipsToChooseFrom, GameObject sender, ref int lastIndex, bool looping, int priority)
	{
		return PlayRandomFX(clipsToChooseFrom, sender, ref lastIndex, looping, priority, looping);
	}

	public static bool PlayRandomFX(AudioClip[] clipsToChooseFrom, GameObject sender, ref int lastIndex, bool looping, bool locked)
	{
		return PlayRandomFX(clipsToChooseFrom, sender, ref lastIndex, looping, DEFAULT_PRIORITY, locked);
	}

	public static bool PlayRandomFX(AudioClip[] clipsToChooseFrom, GameObject sender, ref int lastIndex, bool looping)
	{
		return PlayRandomFX(clipsToChooseFrom, sender, ref lastIndex, looping, DEFAULT_PRIORITY, looping);
	}

	public static bool PlayRandomFX(AudioClip[] clipsToChooseFrom, GameObject sender, ref int lastIndex)
	{
		return PlayRandomFX(clipsToChooseFrom, sender, ref lastIndex, false, DEFAULT_PRIORITY, false);
	}

	/// <summary>
	/// Uses the RandomElement overload without an index, so no previous choice is passed in.
	/// </summary>
	public static bool PlayRandomFX(AudioClip[] clipsToChooseFrom, GameObject sender, bool looping, int priority, bool locked)
	{

		randomClip = RandomE.RandomElement(clipsToChooseFrom);

		return FX(randomClip, sender, priority, locked, looping);

	}

	public static bool PlayRandomFX(AudioClip[] clipsToChooseFrom, GameObject sender, bool looping, int priority)
	{
		return PlayRandomFX(clipsToChooseFrom, sender, looping, priority, looping);
	}

	public static bool PlayRandomFX(AudioClip[] clipsToChooseFrom, GameObject sender, bool looping, bool locked)
	{

		return PlayRandomFX(clipsToChooseFrom, sender, looping, DEFAULT_PRIORITY, locked);

	}

	public static bool PlayRandomFX(AudioClip[] clipsToChooseFrom, GameObject sender, bool looping)
	{

		return PlayRandomFX(clipsToChooseFrom, sender, looping, DEFAULT_PRIORITY, looping);

	}

	public static bool PlayRandomFX(AudioClip[] clipsToChooseFrom, GameObject sender)
	{

		return PlayRandomFX(clipsToChooseFrom, sender, false, DEFAULT_PRIORITY, false);

	}


	// Play a random "Good Work!" sound from the Audio Manager. If you do want to have
	// this sound play, set these sounds in the Audio Manager.
	// Use this function when an action deserves recognition.
	public static bool PlayGenericGoodWorkVO(bool primaryVOChannel, GameObject sender) {

		// The index is stored on the container, so play and queue calls for the same list share
		// one LastGoodWork value across calls.
		return PlayRandomVO(audioContainer.GenericGoodWorkVO, sender, primaryVOChannel, ref audioContainer.LastGoodWork);

	}

	public static bool PlayGenericGoodWorkVO(GameObject sender){
		return PlayGenericGoodWorkVO(true, sender);
	}

	public static bool PlayGenericWrongVO(bool primaryVOChannel, GameObject sender) {
		
		return PlayRandomVO(audioContainer.GenericWrongVO, sender, primaryVOChannel, ref audioContainer.LastWrong);
		
	}

	public static bool PlayGenericWrongVO(GameObject sender){
		return PlayGenericWrongVO(true, sender);
	}

	public static bool QueueGenericGoodWorkVO(bool primaryVOChannel, GameObject sender)
	{
		return QueueRandomVO(audioContainer.GenericGoodWorkVO, sender, primaryVOChannel, ref audioContainer.LastGoodWork);
	}

	public static bool QueueGenericWrongVO(bool primaryVOChannel, GameObject sender)
	{
		return QueueRandomVO(audioContainer.GenericWrongVO, sender, primaryVOChannel, ref audioContainer.LastWrong);
	}

	// Play the generic pickup FX as listen in the AudioManager, if it exists.
	public static bool PlayGenericPickupFX(GameObject sender) {

		// An unassigned GenericPickupFX is null and fails FXValid, so the call returns false.
		return PlayFX(audioContainer.GenericPickupFX, sender);
	}

	// Play the generic drop FX as listen in the AudioManager, if it exists.
	public static bool PlayGenericDropFX(GameObject sender) {

		return PlayFX(audioContainer.GenericDropFX, sender);
	}

    // Play the generic click FX as listen in the AudioManager, if it exists.
    public static bool PlayGenericClickFX(GameObject sender)
    {

        return PlayFX(audioContainer.GenericClickFX, sender);
    }


	public static void StopAmbientScene()
	{
		// Uses UnityEngine.Object's bool conversion, which is false both for null and for a
		// destroyed component.
		if (_SourceAmbientScene && _SourceAmbientScene.IsPlaying)
		{
			_SourceAmbientScene.Stop();
		}
	}

	public static void StopAmbientGame()
	{
		if (_SourceAmbientGame && _SourceAmbientGame.IsPlaying)
		{
			_SourceAmbientGame.Stop();
		}
	}

	// Stop all VO and FX clips that aren't played by a specific sender
	public static void StopAllVOFX(GameObject sender)
	{
		// Each source is told which sender to spare, and clips from every other sender stop.
		sourceVO.StopClipsException(sender);
		sourceVOAlternate.StopClipsException(sender);

		for (int i = 0; i < sourceFX.Length; i++)
		{
			sourceFX[i].StopClipsException(sender);
		}
	}


	// Stop all VO and FX clips
	public static void StopAllVOFX()
	{
		// The voice channels get a null exception sender, while effect sources use StopClip
		// directly.
		sourceVO.StopClipsException(null);
		sourceVOAlternate.StopClipsException(null);

		for (int i = 0; i < sourceFX.Length; i++)
		{
			sourceFX[i].StopClip();
		}
	}

	// Stop all VO and FX clips played by a specific sender
	public static void StopVOFX(GameObject sender)
	{

		sourceVO.StopClipsBySender(sender);
		sourceVOAlternate.StopClipsBySender(sender);

		for (int i = 0; i < sourceFX.Length; i++)
		{
			sourceFX[i].StopClipsBySender(sender);
		}
	}

	// Stop all VO and FX clips played by a group of senders
	public static void StopVOFX(GameObject[] senders)
	{

		sourceVO.StopClipsBySender(senders);
		sourceVOAlternate.StopClipsBySender(senders);

		for (int i = 0; i < sourceFX.Length; i++)
		{
			sourceFX[i].StopClipsBySender(senders);
		}
	}

    public static void StopVOFX(List<GameObject> senders)
	{

		sourceVO.StopClipsBySender(senders);
		sourceVOAlternate.StopClipsBySender(senders);

		for (int i = 0; i < sourceFX.Length; i++)
		{
			sourceFX[i].StopClipsBySender(senders);
		}
	}

	// Stop all VO and FX clips played by a specific sender, so long as those clips match the given file name
	public static void StopVOFX(GameObject sender, string clipToStop)
	{

		sourceVO.StopClipsBySender(sender, clipToStop);
		sourceVOAlternate.StopClipsBySender(sender, clipToStop);

		for (int i = 0; i < sourceFX.Length; i++)
		{
			sourceFX[i].StopClipsBySender(sender, clipToStop);
		}
	}

	// Stop all VO and FX clips played by a group of senders, so long as those clips match the given file name
	public static void StopVOFX(GameObject[] senders, string clipToStop)
	{

		sourceVO.StopClipsBySender(senders, clipToStop);
		sourceVOAlternate.StopClipsBySender(senders, clipToStop);

		for (int i = 0; i < sourceFX.Length; i++)
		{
			sourceFX[i].StopClipsBySender(senders, clipToStop);
		}
	}

    public static void StopVOFX(List<GameObject> senders, string clipToStop)
	{

		sourceVO.StopClipsBySender(senders, clipToStop);
		sourceVOAlternate.StopClipsBySender(senders, clipToStop);

		for (int i = 0; i < sourceFX.Length; i++)
		{
			sourceFX[i].StopClipsBySender(senders, clipToStop);
		}
	}

	// Returns the value from AudioSettings.dspTime that the currently playing
	// VO will be finished
	public static float GetCurrentFinishAt(int channel) {

		// Channel 1 is the primary voice source and 2 the alternate; any other number returns -1.
		if (channel == 1) {
			return sourceVO.WillFinishAt;
		} else if (channel == 2) {
			return sourceVOAlternate.WillFinishAt;
		} else { 
			return -1;
		}

	}

	public static float GetCurrentFinishAt() {
		return GetCurrentFinishAt(1);
	}


	public static void ChangeAmbientGameVolume(float volume) {

		// Mathf.Clamp01 keeps the volume in 0..1, so 1.4 becomes 1 and -0.2 becomes 0.
		volume = Mathf.Clamp01(volume);

		if (_SourceAmbientGame != null) {
			_SourceAmbientGame.Volume = volume;
		}

	}

	public static void ChangeAmbientSceneVolume(float volume) {

		volume = Mathf.Clamp01(volume);

		if (_SourceAmbientScene != null) {
			_SourceAmbientScene.Volume = volume;
		}

	}

	/// <summary>
	/// Changes only effect-pool sources currently holding this clip; voice and ambient channels are
	/// untouched.
	/// </summary>
	public static void ChangeClipVolume(AudioClip clip, float volume) {

		volume = Mathf.Clamp01(volume);
		
		foreach (FXAudioSource source in sourceFX)
		{
			if(source.CurrentAudioSource.Clip == clip){
				source.CurrentAudioSource.Volume = volume;
			}
		}
	}

    public static bool IsSFXPlaying(AudioClip clip)
    {
        // True only if some pool source holds this clip and is playing, not merely holding it.
        return sourceFX.Any(source => source.CurrentAudioSource.Clip == clip &&
                                      source.CurrentAudioSource.IsPlaying);
    }
    
	/// <summary>
	/// Turns on the DebugText lines written by VoiceOver and by the FX overload that uses the
	/// name-derived volume.
	/// </summary>
	public static bool ShowDebugInfo
	{
		get
		{
			return showDebugInfo;
		}

		set
		{
			showDebugInfo = value;
		}

	}

	private static bool showDebugInfo = false;

}
