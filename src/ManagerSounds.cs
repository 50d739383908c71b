using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays effects and the background music by name on pooled ItemAudioSource children. It sits on the
/// persistent Manager root, so the music started by the loader keeps playing in the menu and the
/// game. Clips are loaded once from Resources by name through DataSound. The on/off switches are
/// kept in PlayerPrefs: a switched-off effect plays nothing and switched-off music plays silent.
/// </summary>
public class ManagerSounds : MonoBehaviour
{
	private static ManagerSounds _instance = null;

	private List<ItemAudioSource> _arrayItems;
	private Dictionary<string, DataSound> _arraySounds;
	// Handed out when nothing is played, so PlayEffect2 callers always get an item to stop.
	private ItemAudioSource _itemSilent;
	private ItemAudioSource _itemBackground;
	private int _lastID;

	private void Awake()
	{
		// Only the first instance serves; a copy on a duplicate Manager root stays idle until
		// Manager destroys it.
		if (_instance != null && _instance != this)
			return;

		_instance = this;

		_arrayItems = new List<ItemAudioSource>();
		_arraySounds = new Dictionary<string, DataSound>();
		_itemSilent = CreateItem("ItemAudioSource_Silent");
	}

	private void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	/// <summary>
	/// A missing key reads 0, so music is on until the player switches it off (-1 is stored).
	/// </summary>
	public static bool SoundOnBackgrounds
	{
		get
		{
			return PlayerPrefs.GetInt("SoundOnBackgrounds") != -1;
		}
		set
		{
			PlayerPrefs.SetInt("SoundOnBackgrounds", value ? 1 : -1);
			UpdateVolumes();
		}
	}

	/// <summary>
	/// Effects already playing are muted when switched off; new ones are not started at all.
	/// </summary>
	public static bool SoundOnEffects
	{
		get
		{
			return PlayerPrefs.GetInt("SoundOnEffects") != -1;
		}
		set
		{
			PlayerPrefs.SetInt("SoundOnEffects", value ? 1 : -1);
			UpdateVolumes();
		}
	}

	public static float volumeGlobalBackgrounds
	{
		get
		{
			return SoundOnBackgrounds ? 1f : 0f;
		}
	}

	public static float volumeGlobalEffects
	{
		get
		{
			return SoundOnEffects ? 1f : 0f;
		}
	}

	/// <summary>
	/// Plays an effect after delay seconds, rising over fadeTime seconds, and returns its id, or -1
	/// when nothing plays (effects switched off or no such clip).
	/// </summary>
	public static int PlayEffect(string soundID, float delay = 0f, float fadeTime = 0f, bool loop = false)
	{
		return PlayEffect2(soundID, delay, fadeTime, loop).id;
	}

	/// <summary>
	/// Same as PlayEffect but returns the item. When nothing plays it returns an idle item whose
	/// calls do nothing, never null.
	/// </summary>
	public static ItemAudioSource PlayEffect2(string soundID, float delay, float fadeTime, bool loop)
	{
		return GetInstance().Play(soundID, delay, fadeTime, loop, false);
	}

	/// <summary>
	/// Loops one background music. Asking for the music already playing does nothing; another one
	/// replaces it. With music switched off it still runs, at zero volume, so switching it back on
	/// is heard at once.
	/// </summary>
	public static void PlayBackground(string soundID)
	{
		ManagerSounds manager = GetInstance();

		ItemAudioSource itemBackground = manager._itemBackground;
		if (itemBackground != null && (itemBackground.state == SoundState.PLAYING || itemBackground.state == SoundState.DELAY))
		{
			if (itemBackground.dataSound.soundName == soundID)
				return;

			itemBackground.StopSound(0f);
		}

		itemBackground = manager.Play(soundID, 0f, 0f, true, true);
		manager._itemBackground = (itemBackground == manager._itemSilent) ? null : itemBackground;
	}

	/// <summary>
	/// The first item playing (or waiting to play) that sound, or null when none does.
	/// </summary>
	public static ItemAudioSource GetItemAudioSource(string soundID)
	{
		if (_instance == null)
			return null;

		for (int i = 0; i < _instance._arrayItems.Count; i++)
		{
			ItemAudioSource item = _instance._arrayItems[i];
			if ((item.state == SoundState.PLAYING || item.state == SoundState.DELAY) && item.dataSound.soundName == soundID)
			{
				return item;
			}
		}

		return null;
	}

	/// <summary>
	/// The item still holding that id, or null once it is freed (ids are never reused).
	/// </summary>
	public static ItemAudioSource GetItemAudioSource(int id)
	{
		if (_instance == null || id == -1)
			return null;

		for (int i = 0; i < _instance._arrayItems.Count; i++)
		{
			ItemAudioSource item = _instance._arrayItems[i];
			if (item.id == id && item.state != SoundState.UNUSED)
			{
				return item;
			}
		}

		return null;
	}

	/// <summary>
	/// Stops at once every item playing that sound.
	/// </summary>
	public static void StopSound(string soundID)
	{
		if (_instance == null)
			return;

		for (int i = 0; i < _instance._arrayItems.Count; i++)
		{
			ItemAudioSource item = _instance._arrayItems[i];
			if (item.state != SoundState.UNUSED && item.dataSound.soundName == soundID)
			{
				item.StopSound(0f);
			}
		}
	}

	/// <summary>
	/// Stops the sound with that id, fading out over time seconds; an unknown id is ignored.
	/// </summary>
	public static void StopSound(int id, float time = 0f)
	{
		ItemAudioSource item = GetItemAudioSource(id);
		if (item != null)
		{
			item.StopSound(time);
		}
	}

	private static void UpdateVolumes()
	{
		if (_instance == null)
			return;

		for (int i = 0; i < _instance._arrayItems.Count; i++)
		{
			_instance._arrayItems[i].UpdateVolume();
		}
	}

	/// <summary>
	/// A scene without the Manager root still gets a working sound manager, created on first use.
	/// </summary>
	private static ManagerSounds GetInstance()
	{
		if (_instance == null)
		{
			GameObject go = new GameObject();
			go.name = "ManagerSounds";
			DontDestroyOnLoad(go);
			go.AddComponent<ManagerSounds>();
		}

		return _instance;
	}

	private ItemAudioSource Play(string soundID, float delay, float fadeTime, bool loop, bool isBackground)
	{
		if (!isBackground && !SoundOnEffects)
			return _itemSilent;

		DataSound dataSound = GetDataSound(soundID);
		if (dataSound.sound == null)
			return _itemSilent;

		ItemAudioSource item = GetFreeItem();
		_lastID++;
		item.Play(_lastID, dataSound, delay, fadeTime, loop, isBackground);

		return item;
	}

	/// <summary>
	/// Each name is loaded from Resources only once; a missing clip is remembered as missing too.
	/// The load asks for an AudioClip by type, so another asset under the same name is not taken.
	/// </summary>
	private DataSound GetDataSound(string soundID)
	{
		DataSound dataSound;
		if (!_arraySounds.TryGetValue(soundID, out dataSound))
		{
			dataSound = DataSound.Create(Resources.Load<AudioClip>(soundID), 1f);
			dataSound.soundName = soundID;
			_arraySounds.Add(soundID, dataSound);
		}

		return dataSound;
	}

	private ItemAudioSource GetFreeItem()
	{
		for (int i = 0; i < _arrayItems.Count; i++)
		{
			if (_arrayItems[i].state == SoundState.UNUSED)
			{
				return _arrayItems[i];
			}
		}

		ItemAudioSource item = CreateItem("ItemAudioSource_" + _arrayItems.Count);
		_arrayItems.Add(item);

		return item;
	}

	private ItemAudioSource CreateItem(string name)
	{
		GameObject go = new GameObject();
		go.name = name;
		go.transform.SetParent(transform, false);

		ItemAudioSource item = go.AddComponent<ItemAudioSource>();
		item.source = go.AddComponent<AudioSource>();

		return item;
	}
}
