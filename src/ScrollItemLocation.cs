/*
 * Runs one card of the location scroll, showing a DataLocation's icon prefab, lock, level text,
 * live-task badge, particles and looping ambient sound. SetData must be called before Start,
 * because Init instantiates the location prefab from the data and the update methods read
 * _location and the particle pack it sets up. Shop events refresh the card's look, and scroll
 * events scale the task badge out and switch the card off or on through CheckEnable depending on
 * its position. Update starts the looping sound when the card is within 80% of the camera
 * half-width from x = 0, stops it beyond that, and lowers its volume linearly towards the edge.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemLocation : MonoBehaviour
{
	[SerializeField]
	GameObject
		GO_Glow;
	[SerializeField]
	GameObject
		GO_Lock;
	[SerializeField]
	GameObject
		GO_LockBackgroundPassive;
	[SerializeField]
	GameObject
		GO_LockBackgroundActive;
	[SerializeField]
	GameObject
		GO_Task;
	[SerializeField]
	GameObject
		GO_TaskBackgroundFinished;
	[SerializeField]
	GameObject
		GO_TaskBackgroundActive;
	[SerializeField]
	Image
		Image_TaskChestIcon;
	[SerializeField]
	GameObject
		GO_TaskCheckIcon;
	[SerializeField]
	Image
		Image_TaskEnemyIcon;
	[SerializeField]
	Text
		Text_TaskEnemiesKilled;

	[SerializeField]
	GameObject
		GO_LocationIcon;
	[SerializeField]
	Text
		Text_LocationName;
	[SerializeField]
	Text
		Text_LocationLevel;
	[SerializeField]
	Text
		Text_UnlocksAtLevel;

	/// <summary>
	/// SpriteRenderer of the prefab child named "icon"; UpdateUI tints it by lock state.
	/// </summary>
	SpriteRenderer Image_LocationIcon;

	DataLocation _location;
	Floating _floatingLocation;
	Floating _floatingTask;
	GameObject _locationIcon;
	ParticlePack _particles;
	Animator Animator_Task;
	/// <summary>
	/// Default threshold; Init replaces it with a value that scales with screen width.
	/// </summary>
	float _taskStartScalingOutDistance = 150f;
	/// <summary>
	/// Tracks whether CheckEnable last left the object active, so SetActive is called only when
	/// that changes.
	/// </summary>
	bool _active;
	bool _soundOn;
	/// <summary>
	/// -1 means no looping sound is playing; PlaySound starts one only then.
	/// </summary>
	int _soundIDBackground;
	ItemAudioSource _itemAudioSource;

	//--------------------------------------
	// Start
	//--------------------------------------
	void Start()
	{
		// Kept from Start to OnDestroy rather than tied to enable state, so a card hidden by
		// CheckEnable still gets the scroll events that can show it again.
		Shop.OnLocationSelected += OnLocationSelected;
		Shop.OnPlayerLevelChanged += OnPlayerLevelChanged;
		Shop.OnProductPurchased += OnProductPurchased;

		ScrollLocations.OnScrollStarted += OnScrollStarted;
		ScrollLocations.OnScrollValueChanged += OnScrollValueChanged;

		_floatingLocation = GO_LocationIcon.GetComponent<Floating>();
		_floatingTask = GO_Task.GetComponent<Floating>();
		Animator_Task = GO_Task.GetComponent<Animator>();

		// Init reads _location, so SetData must have been called before this frame.
		Init();
		UpdateUI(_location);
		UpdateLock();
		UpdateTaskUI(_location);
		UpdateParticlesState();
		UpdateFloatingState();

		_active = true;
		gameObject.SetActive(true);
		// Besides stopping nothing, this sets _soundIDBackground to -1 (the field would otherwise
		// be 0), which PlaySound needs before it starts the loop.
		StopSound();

		// May deactivate the card at once if it spawned outside the visible window.
		CheckEnable();
	}

	//--------------------------------------
	// OnDestroy
	//--------------------------------------
	protected void OnDestroy()
	{
		Shop.OnLocationSelected -= OnLocationSelected;
		Shop.OnPlayerLevelChanged -= OnPlayerLevelChanged;
		Shop.OnProductPurchased -= OnProductPurchased;

		ScrollLocations.OnScrollStarted -= OnScrollStarted;
		ScrollLocations.OnScrollValueChanged -= OnScrollValueChanged;
	}

	//--------------------------------------
	// OnEnable
	//--------------------------------------
	void OnEnable()
	{
		// OnEnable runs before Start on first activation, when _particles and _location may not be
		// set yet, so both are checked first.
		if (_particles)
		{
			UpdateParticlesState();
		}

		if (_location != null)
		{
			// The task badge shows only on the selected card, and only when its task is not
			// passive.
			GO_Task.SetActive((_location == Shop.SelectedLocation) && (_location.DataLiveTask.State != TaskState.PASSIVE));

			UpdateLock();
		}
	}

	//--------------------------------------
	// OnDisable
	//--------------------------------------
	void OnDisable()
	{
		// Deactivating the card, including through CheckEnable, stops its loop; Update starts it
		// again once the card is active and near the centre.
		StopSound();
	}

	//--------------------------------------
	// OnLocationSelected
	//--------------------------------------
	void OnLocationSelected(DataLocation location)
	{
		// The argument is the newly selected location; UpdateUI compares it with this card's own,
		// and the task badge is not rebuilt here.
		UpdateUI(location);
		UpdateLock();

		UpdateParticlesState();

		UpdateFloatingState();
	}

	//--------------------------------------
	// OnPlayerLevelChanged 
	//--------------------------------------
	void OnPlayerLevelChanged(int level)
	{
		// A level change can move a locked location across the two-level threshold, which changes
		// its tint and lock background.
		UpdateUI(_location);
		UpdateLock();
		UpdateParticlesState();
	}

	//--------------------------------------
	// OnProductPurchased
	//--------------------------------------
	void OnProductPurchased(DataProduct product)
	{
		if (product is DataLocation)
		{
			// Only the selected card plays the lock's FadeOut; UpdateLock is not called, so the
			// lock stays active and its animation is what changes it.
			if (_location == Shop.SelectedLocation)
			{
				UpdateUI(_location);
				UpdateParticlesState();
				// animate icon fadeout
				GO_Lock.GetComponent<Animator>().SetTrigger("FadeOut");
			}
		}
	}

	//--------------------------------------
	// OnScrollStarted
	//--------------------------------------
	void OnScrollStarted()
	{
	}

	//--------------------------------------
	// OnScrollValueChanged 
	//--------------------------------------
	void OnScrollValueChanged(Vector2 delta)
	{
		// Past the threshold the selected card's task badge scales out, but only from a settled
		// ScaleIn state, so repeated scroll events in one drag do not keep setting the trigger.
		if (Mathf.Abs(delta.x) > _taskStartScalingOutDistance)
		{
			if (_location == Shop.SelectedLocation)
			{
				if (_location.DataLiveTask.State != TaskState.PASSIVE)
				{
					if (Animator_Task.isActiveAndEnabled)
					{
						if (Animator_Task.GetCurrentAnimatorStateInfo(0).IsName("ScaleIn"))
						{
							if (!Animator_Task.IsInTransition(0))
							{
								Animator_Task.SetTrigger("ScaleOut");
							}
						}
					}
				}
			}
		}

		// Runs on every scroll event, not only those past the threshold, so cards switch on and
		// off as they move.
		CheckEnable();
	}

	public void CheckEnable()
	{
		// The active window is lopsided: with SceneWidth 10 a card stays active for x from -9 to
		// 12 and is deactivated outside it.
		float left = -ManagerParams.SceneWidth * 0.9f;
		float right = ManagerParams.SceneWidth * 1.2f;

		if ((transform.position.x < left) || (right < transform.position.x))
		{
			if (_active)
			{
				_active = false;

				gameObject.SetActive(false);
			}
		}
		else
		{
			if (!_active)
			{
				_active = true;

				gameObject.SetActive(true);
			}
		}
	}

	//--------------------------------------
	// OnSnapStarted
	//--------------------------------------
	public void OnSnapStarted()
	{
		// Starting a snap onto a locked location shakes its lock.
		if (_location == Shop.SelectedLocation)
		{
			if (_location.ProductState != ProductStates.Opened)
			{
				GO_Lock.GetComponent<Animator>().SetTrigger("Shake");
			}
		}
	}

	//--------------------------------------
	// OnSnapFinished
	//--------------------------------------
	public void OnSnapFinished()
	{
		// After a snap the selected card shows its badge; the state check keeps ScaleIn from being
		// set again while already in it.
		if (_location == Shop.SelectedLocation)
		{
			if (_location.DataLiveTask.State != TaskState.PASSIVE)
			{
				GO_Task.SetActive(true);

				// execute once
				if (!Animator_Task.GetCurrentAnimatorStateInfo(0).IsName("ScaleIn"))
				{
					Animator_Task.SetTrigger("ScaleIn");
				}
			}
		}
	}

	//--------------------------------------
	// Init
	//--------------------------------------
	void Init()
	{
		// Renames the GameObject after the location and fills the name and level labels.
		name = "GO_" + _location.Name;
		Text_LocationName.text = _location.Name.ToUpper();
		Text_LocationLevel.text = "LEVEL " + _location.Level.ToString();
		Text_UnlocksAtLevel.text = "UNLOCKS AT LEVEL " + _location.Level.ToString();

		// load location
		GameObject golocation = ManagerResources.Instance.GetLocation(_location.LocationID);
		// The location prefab is placed under GO_LocationIcon, scaled 100 times and centred on it.
		_locationIcon = Instantiate(golocation, GO_LocationIcon.transform);
		_locationIcon.transform.localScale = Vector3.one * 100f;
		_locationIcon.transform.localPosition = Vector3.zero;
		Image_LocationIcon = _locationIcon.transform.Find("icon").gameObject.GetComponent<SpriteRenderer>();

		// Taken from the prefab root; UpdateParticlesState and UpdateUI call it directly.
		_particles = _locationIcon.GetComponent<ParticlePack>();

		// Replaces the 150 default with a fixed fraction of ScreenWidth.
		_taskStartScalingOutDistance = ManagerParams.ScreenWidth * 0.12077295f;
	}

	//--------------------------------------
	//--------------------------------------
	void UpdateParticlesState()
	{
		// Only the selected card plays particles; every other card stops them.
		if (_location == Shop.SelectedLocation)
		{
			_particles.Play();
		}
		else
		{
			_particles.Stop();
		}
	}

	//--------------------------------------
	// UpdateFloating
	//--------------------------------------
	void UpdateFloatingState()
	{
		// Only the selected card's icon and task badge float.
		_floatingLocation.enabled = _location == Shop.SelectedLocation;
		_floatingTask.enabled = _location == Shop.SelectedLocation;
	}

	//--------------------------------------
	//--------------------------------------
	void UpdateTaskUI(DataLocation location)
	{
		// Task
		if (_location == location)
		{
			// Everything is hidden first so that only the parts fitting the task state are turned
			// back on below.
			GO_Task.SetActive(false);
			GO_TaskBackgroundActive.SetActive(false);
			GO_TaskBackgroundFinished.SetActive(false);
			GO_TaskCheckIcon.SetActive(false);

			DataTaskLive dataTaskLive = _location.DataLiveTask;
			if (dataTaskLive.State != TaskState.PASSIVE)
			{
				if (_location == Shop.SelectedLocation)
				{
					GO_Task.SetActive(true);
				}

				// IDLE and ACTIVE share the active background; FINISHED gets its own background
				// and a check mark.
				if (dataTaskLive.State == TaskState.IDLE || dataTaskLive.State == TaskState.ACTIVE)
				{
					GO_TaskBackgroundActive.SetActive(true);
				}
				else if (dataTaskLive.State == TaskState.FINISHED)
				{
					GO_TaskBackgroundFinished.SetActive(true);
					GO_TaskCheckIcon.SetActive(true);
				}
				Image_TaskEnemyIcon.sprite = ManagerResources.Instance.GetSprite_Char(dataTaskLive.EnemyID);
				// Shows kills against the target, e.g. "3/10".
				Text_TaskEnemiesKilled.text = dataTaskLive.EnemyCount + "/" + dataTaskLive.EnemyTotalCount;
			}

			// Chests.NONE means there is no chest, so the chest sprite is left as it is.
			if (dataTaskLive.ChestID != Chests.NONE)
			{
				// The chest sprite key is "chest_" followed by the index ManagerGame returns for
				// the chest ID.
				Image_TaskChestIcon.sprite = ManagerResources.Instance.GetSprite_Chest("chest_" + ManagerGame.Instance.ChestIDToIndex(dataTaskLive.ChestID));
			}
		}
	}

	//--------------------------------------
	//--------------------------------------
	void UpdateUI(DataLocation location)
	{
		// Glow
		GO_Glow.SetActive((_location == location) && (_location.ProductState == ProductStates.Opened));

		// Location only
		if (_location == location)
		{
			// Resets to full colour with the level label shown, which an opened location keeps;
			// the closed branches below override it.
			Image_LocationIcon.color = Color.white;
			Text_LocationLevel.gameObject.SetActive(true);
			Text_UnlocksAtLevel.gameObject.SetActive(false);

			if (_location.ProductState == ProductStates.Closed)
			{
				// Same two-level rule as the lock and buy buttons: further ahead draws the icon
				// black with "unlocks at level", closer draws it half transparent.
				if (_location.Level - ManagerGame.Instance.Player.Level > 2)
				{
					// GRAY
					_particles.SetMode(ModeParticles.CLOSED);
					Image_LocationIcon.color = Color.black;
					Text_LocationLevel.gameObject.SetActive(false);
					Text_UnlocksAtLevel.gameObject.SetActive(true);
				}
				else
				{
					// TRANSP
					_particles.SetMode(ModeParticles.CLOSED);
					Color color = Color.white;
					color.a = 0.5f;
					Image_LocationIcon.color = color;
				}
			}
			else if (_location.ProductState == ProductStates.Opened)
			{
				// COLORED
				_particles.SetMode(ModeParticles.OPENED);
			}
		}
	}

	//--------------------------------------
	// SetData
	//--------------------------------------
	public void SetData(DataLocation dataLocation)
	{
		// Must run before Start; the card caches nothing from the data until then.
		_location = dataLocation;
	}

	//--------------------------------------
	//--------------------------------------
	void UpdateLock()
	{
		// All lock parts are hidden first, so an opened location ends with none shown.
		GO_Lock.SetActive(false);
		GO_LockBackgroundPassive.SetActive(false);
		GO_LockBackgroundActive.SetActive(false);

		if (_location.ProductState == ProductStates.Closed)
		{
			GO_Lock.SetActive(true);
			if (_location.Level - ManagerGame.Instance.Player.Level > 2)
			{
				GO_LockBackgroundPassive.SetActive(true);
			}
			else
			{
				GO_LockBackgroundActive.SetActive(true);
			}
		}
	}

	//--------------------------------------
	//--------------------------------------
	public DataLocation Location { get { return _location; } }

	//--------------------------------------
	//--------------------------------------
	void Update()
	{
		// The distance from world x = 0 drives both the sound start and stop and the volume.
		float posX = transform.position.x;
		posX = Mathf.Abs(posX);

		// The sound starts within 80% of the camera half-width and stops beyond it; inactive cards
		// are skipped.
		if (gameObject.activeSelf)
		{
			if (_soundOn)
			{
				if (ManagerParams.CameraHalfWidth * 0.8f < posX)
				{
					StopSound();
				}
			}
			else
			{
				if (posX <= ManagerParams.CameraHalfWidth * 0.8f)
				{
					PlaySound();
				}
			}
		}

		if (_itemAudioSource != null)
		{
			if (ManagerParams.CameraHalfWidth < posX)
			{
				posX = ManagerParams.CameraHalfWidth;
			}

			// Linear fall-off: with half-width 5, posX 2 gives 1 - 0.4 = 0.6, then scaled by
			// SoundMult; at 5 or beyond it gives 0.
			float distanceCoef = 1f - posX / ManagerParams.CameraHalfWidth;
			_itemAudioSource.ChangeVolume(distanceCoef * ScrollLocations.SoundMult, 0f);
		}
	}

	//--------------------------------------
	// PlaySound
	//--------------------------------------
	void PlaySound()
	{
		// Does nothing while a loop is already playing.
		if (_soundIDBackground == -1)
		{
			// Opened locations, and locked ones at most two levels above the player (a difference
			// below 3), play their own sound; locations further ahead play wind.
			if (_location.ProductState == ProductStates.Opened || _location.Level - ManagerGame.Instance.Player.Level < 3)
			{
				_soundIDBackground = ManagerSounds.PlayEffect("fx_loc_" + _location.LocationID, 0f, 0f, true);
			}
			else
			{
				_soundIDBackground = ManagerSounds.PlayEffect("fx_loc_Wind", 0f, 0f, true);
			}

			_soundOn = true;

			_itemAudioSource = ManagerSounds.GetItemAudioSource(_soundIDBackground);
			if (_itemAudioSource != null)
			{
				float posX = transform.position.x;
				posX = Mathf.Abs(posX);

				if (ManagerParams.CameraHalfWidth < posX)
				{
					posX = ManagerParams.CameraHalfWidth;
				}

				float distanceCoef = 1f - posX / ManagerParams.CameraHalfWidth;
				// The first volume leaves out SoundMult; Update applies it from the next frame.
				_itemAudioSource.ChangeVolume(distanceCoef, 0f);
			}
		}
	}

	//--------------------------------------
	// StopSound
	//--------------------------------------
	public void StopSound()
	{
		// The sound is stopped only when its audio source was found; the handle and flags are
		// reset either way.
		if (_itemAudioSource != null)
		{
			_itemAudioSource.StopSound(0f);
		}
		_itemAudioSource = null;
		_soundIDBackground = -1;
		_soundOn = false;
	}
}
