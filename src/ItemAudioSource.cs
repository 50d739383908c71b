using System.Collections;
using UnityEngine;

/// <summary>
/// One pooled sound player owned by ManagerSounds. volume is the level the game asks for (0..1);
/// the AudioSource gets it multiplied by the sound's own volume and by the global volume of its
/// kind, so a kind that is switched off stays silent whatever the game asks.
/// </summary>
public class ItemAudioSource : MonoBehaviour
{
	public AudioSource source;
	public DataSound dataSound;
	public SoundState state;
	public int id = -1;
	public bool isBackground;

	private float _volume;
	private Coroutine _coroutineVolume;
	private Coroutine _coroutineDelay;

	public float volume
	{
		get
		{
			return _volume;
		}
	}

	/// <summary>
	/// Starts dataSound after delay seconds. With a fade time the sound starts silent and rises to
	/// full volume over that time; without one it starts at full volume.
	/// </summary>
	public void Play(int id, DataSound dataSound, float delay, float fadeTime, bool loop, bool isBackground)
	{
		StopCoroutines();

		this.id = id;
		this.dataSound = dataSound;
		this.isBackground = isBackground;

		source.clip = dataSound.sound;
		source.loop = loop;

		_volume = (0 < fadeTime) ? 0f : 1f;
		UpdateVolume();

		if (0 < delay)
		{
			state = SoundState.DELAY;
			_coroutineDelay = StartCoroutine(DelayPlay(delay, fadeTime));
		}
		else
		{
			StartPlay(fadeTime);
		}
	}

	IEnumerator DelayPlay(float delay, float fadeTime)
	{
		yield return new WaitForSeconds(delay);

		_coroutineDelay = null;
		StartPlay(fadeTime);
	}

	private void StartPlay(float fadeTime)
	{
		state = SoundState.PLAYING;
		source.Play();

		if (0 < fadeTime)
		{
			ChangeVolume(1f, fadeTime);
		}
	}

	/// <summary>
	/// Moves volume to the given level over time seconds; 0 sets it at once. A newer call replaces
	/// a running fade. A free or stopping item ignores it.
	/// </summary>
	public void ChangeVolume(float volume, float time)
	{
		if (state == SoundState.UNUSED || state == SoundState.STOPPING)
			return;

		StopVolumeCoroutine();

		if (time <= 0)
		{
			_volume = volume;
			UpdateVolume();
			return;
		}

		_coroutineVolume = StartCoroutine(FadeVolume(volume, time, false));
	}

	/// <summary>
	/// Fades to silence over time seconds, then stops and frees the item; 0 stops it at once. A
	/// sound still waiting for its delay is dropped at once.
	/// </summary>
	public void StopSound(float time)
	{
		if (state == SoundState.UNUSED)
			return;

		if (time <= 0 || state == SoundState.DELAY)
		{
			Release();
			return;
		}

		StopVolumeCoroutine();
		state = SoundState.STOPPING;
		_coroutineVolume = StartCoroutine(FadeVolume(0f, time, true));
	}

	IEnumerator FadeVolume(float volume, float time, bool release)
	{
		float volumeFrom = _volume;
		float timeValue = 0;

		while (timeValue < time)
		{
			yield return null;

			timeValue += Time.deltaTime;
			// Lerp clamps, so the last step lands exactly on the target.
			_volume = Mathf.Lerp(volumeFrom, volume, timeValue / time);
			UpdateVolume();
		}

		_coroutineVolume = null;

		if (release)
		{
			Release();
		}
	}

	/// <summary>
	/// Applies volume to the AudioSource; ManagerSounds calls it for every item when a kind is
	/// switched on or off.
	/// </summary>
	public void UpdateVolume()
	{
		float volumeGlobal = isBackground ? ManagerSounds.volumeGlobalBackgrounds : ManagerSounds.volumeGlobalEffects;
		float volumeSound = (dataSound != null) ? dataSound.volume : 1f;

		source.volume = _volume * volumeSound * volumeGlobal;
	}

	/// <summary>
	/// Stops the sound and frees the item for the next one. id and dataSound are kept until then.
	/// </summary>
	public void Release()
	{
		StopCoroutines();

		source.Stop();
		state = SoundState.UNUSED;
	}

	private void StopVolumeCoroutine()
	{
		if (_coroutineVolume != null)
		{
			StopCoroutine(_coroutineVolume);
			_coroutineVolume = null;
		}
	}

	private void StopCoroutines()
	{
		StopVolumeCoroutine();

		if (_coroutineDelay != null)
		{
			StopCoroutine(_coroutineDelay);
			_coroutineDelay = null;
		}
	}

	void Update()
	{
		// A clip that is not looped frees its item once it has played to the end.
		if (state == SoundState.PLAYING && !source.isPlaying)
		{
			Release();
		}
	}
}
