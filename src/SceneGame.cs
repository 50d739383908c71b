/*
 * Runs one play session of a side-scrolling shooting game. It loads a location background, places
 * the player and pooled enemy towers, and drives a state machine from FixedUpdate. gameState goes
 * from START (walk-in scroll) to GAME (waiting for a touch), SHOOTING and SHOOT. From there it
 * goes to WAITNEXT and TONEXT (scroll to the next tower), or to FINISH on defeat. The touch
 * triggers only set _touchState, which FixedUpdate consumes. CallBackPlayer takes the player's hit
 * and shot outcomes, pays coins, advances tasks, chests and levels, and schedules the next scroll
 * or GameOver through ManagerTime delays; the finish screen's callback restarts play through
 * NewGame or Revive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SceneGame : MonoBehaviour
{
	/// <summary>
	/// Walk and scroll speed in world units per second. It is static, so every reader shares one
	/// value. FixedUpdate multiplies it by Time.deltaTime, which inside FixedUpdate gives the fixed
	/// step length.
	/// </summary>
	public static float MoveSpeed = 40;

	public GameObject GO_Content;
	public GameObject Image_Shadow;
	public GameObject UI_Game;
	public GameObject UI_GameParams;
	public GameObject prefabItem2X;
	public SceneFinish sceneFinish;
	public Transform Point_Tower_BottomLeft;
	public Transform Point_Tower_TopLeft;
	public Transform Point_Tower_BottomRight;
	public Transform Point_Tower_TopRight;
	public PanelScore Panel_Score;
	public PanelChestsButton Panel_Chests;
	public PanelCoins Panel_Coins;
	public PanelBoosts Panel_Boosts;
	public PanelLevel Panel_Level;
	public PanelLevelUp Panel_LevelUp;
	public ItemHeadShot Item_HeadShot;
	public PanelTask Panel_Task;

	private Transform TrCamera;
	/// <summary>
	/// Camera x minus the player's default x, measured once in Start. While scrolling, FixedUpdate
	/// keeps the camera this far from the player.
	/// </summary>
	private float _cameraPlayerDiffWidth;
	/// <summary>
	/// Extra camera offset, set equal to the replay offset. In START and REPLAY, FixedUpdate scales
	/// it down in proportion to the scroll still remaining.
	/// </summary>
	private float _cameraPlayerDiffWidthAdditional;
	public float replayXOffsetTotal;
	private float _replayXOffsetCount;
	/// <summary>
	/// Distance still to walk in the current scroll. FixedUpdate subtracts each step from it and
	/// ends the scroll once it drops below zero.
	/// </summary>
	private float _scrollWidth;

	public GameState gameState;
	/// <summary>
	/// Index into CurrentLevel.ArrayTowers of the last tower CreateEnemyInstance was asked for. At
	/// -1 the next call spawns tower 0.
	/// </summary>
	private int _lastTowerIndex;
	private int _touchState = 0; //0 : untouched, 1 : touch began, 2 : touch , 3 : touch end, 4 : touch ended

	/// <summary>
	/// Consecutive head shots. A body hit, NewGame, TutorialGame and GameOver reset it to zero, and
	/// the head-shot bonus grows with it.
	/// </summary>
	private int _headShots;

	[Header("Player")]
	public Transform Point_PlayerDefault;
	public GameObject prefabEnemy;
	public ItemPlayer itemPlayer;
	public GameObject Item_CoinsText;
	/// <summary>
	/// Enemies on the field in spawn order. New ones are appended, so index 0 is the oldest: the
	/// one CallBackPlayer pays for and FixedUpdate retires once it leaves the screen.
	/// </summary>
	public List<ItemEnemy> _arrayItemEnemy;
	/// <summary>
	/// Pool of unloaded enemies. CreateEnemy takes from its front before instantiating a new one,
	/// and each removal path adds enemies back here.
	/// </summary>
	public List<ItemEnemy> _arrayItemEnemyLib;

	private BaseBackground background;
	public DataLevel dataLevel;
	public DataLocation dataLocation;

	public CoinParticles coinParticles;
	public GameObject prefabChest;
	public GameObject prefabPanelBoostsInGame;
	private PanelBoostsInGame _panelBoostsInGame;

	public GameTutorial Game_Tutorial;

	private Item2X _item2X;
	private ItemCoinsText _itemCoinsText;
	public bool levelUpped;

	private static SceneGame _instance = null;
	public static SceneGame Instance { get { return _instance; } }

	private int _soundIDBackground;
	public bool tutorialMode;
	private ItemEnemy _itemEnemyTutorial;

	//spell test
	public Text Text_SpellID;
	public Spells testSpellID;

	//end spell test

	void Awake()
	{
		// A second SceneGame destroys its own GameObject when another instance is already
		// registered.
		if( _instance != null && _instance != this )
		{
			Destroy( this.gameObject );
		}

		_instance = this;

		// The finish screen starts hidden; GameOver later fills it and shows it.
		sceneFinish.Hide();
	}

	// Use this for initialization
	void Start ()
	{
		if( ButtonAds.Instance != null )
		{
			ButtonAds.Instance.SetPlaceY( true );
		}

		_item2X = Instantiate( prefabItem2X ).GetComponent<Item2X>();
		_itemCoinsText = Instantiate( Item_CoinsText ).GetComponent<ItemCoinsText>();

		ManagerAds.Instance.ShowBanner();

		ManagerGame.gameStage++;
		UI_GameParams.SetActive( true );

		TrCamera = Camera.main.transform;
		// Positive when the camera is to the right of the player's default point; every camera
		// placement in FixedUpdate adds this to the player's x.
		_cameraPlayerDiffWidth = ( TrCamera.position - new Vector3( Point_PlayerDefault.position.x, Point_PlayerDefault.position.y, Point_PlayerDefault.position.z ) ).x;

		_touchState = 0;

		_arrayItemEnemy = new List<ItemEnemy>();
		_arrayItemEnemyLib = new List<ItemEnemy>();

		// The finish screen reports the choice as a string. "Replay" starts over at tower 0
		// through NewGame, "Continue" buys a revive, and any other string does nothing.
		StartCoroutine( sceneFinish.SetCallback( ( string action ) =>
		{
			if( action == "Replay" )
			{
				NewGame();
			}
			else if( action == "Continue" )
			{
				Revive();
			}
		} ) );

		StartCoroutine( coinParticles.SetCallback( () =>
		{
			Panel_Coins.UpdateContent( true );
		} ) );

		// Without custom parameters play starts at once. With them, the parameter panel stays up
		// until its start button calls Trigger_ButtonClick_Start.
		if( GameParams.Instance.usingParams == false )
		{
			Trigger_ButtonClick_Start();
		}

		if( PanelDoorGlobal.Instance != null )
		{
			PanelDoorGlobal.Instance.Open( true, true );
		}
	}

	public void Trigger_ButtonClick_Start()
	{
		UI_GameParams.SetActive( false );

		if( GameParams.Instance.usingParams )
		{
			LoadScene( GameParams.Instance.locationID );
		}
		else
		{
			LoadScene( ManagerGame.Instance.CurrentLocation.LocationID );
		}

		// TutorialDone stores this flag. Until it reads 1, every start goes through TutorialGame
		// instead of NewGame.
		if( PlayerPrefs.GetInt( "TutorialDone" ) == 1 )
		{
			NewGame();
		}
		else
		{
			TutorialGame();
		}
	}

	public void NewGame()
	{
		if( ButtonAds.Instance != null )
		{
			ButtonAds.Instance.Close(false);
		}

		levelUpped = false;

		// With -1, the spawn below creates tower 0, and the one at the end of the walk-in scroll
		// then creates tower 1.
		_lastTowerIndex = -1;

		ManagerGame.Instance.CurrentLevel.NewGame();
		ManagerGame.Instance.Player.NewGame();

		Panel_Boosts.Activate();
		Panel_Chests.UpdateChestCount();
		Panel_Score.Activate();
		Panel_Level.SetData( ManagerGame.Instance.CurrentLevel.CurrentDataLevel );
		Panel_Task.Hide();
		Panel_Chests.ToGame();

		if( GameParams.Instance.usingParams )
		{
			// The background is rebuilt only when the location changed, so a replay in the same
			// location keeps it; a tower is spawned either way.
			if( dataLocation == null || dataLocation.LocationID != GameParams.Instance.locationID )
			{
				LoadScene( GameParams.Instance.locationID );
				CreateEnemyInstance();
			}
			else
			{
				CreateEnemyInstance();
			}
		}
		else
		{
			if( dataLocation == null || dataLocation.LocationID != ManagerGame.Instance.CurrentLocation.LocationID )
			{
				LoadScene( ManagerGame.Instance.CurrentLocation.LocationID );
				CreateEnemyInstance();
			}
			else
			{
				CreateEnemyInstance();
			}
		}

		// The task panel appears only for an ACTIVE or IDLE live task; its entry animation waits
		// one second.
		if( ManagerGame.Instance.CurrentLocation.DataLiveTask.State == TaskState.ACTIVE || ManagerGame.Instance.CurrentLocation.DataLiveTask.State == TaskState.IDLE )
		{
			Panel_Task.SetData( ManagerGame.Instance.CurrentLocation.DataLiveTask );
			ManagerTime.Instance.Delay( 1f, () =>
			{
				Panel_Task.Animate( TaskAnimTime.BLANK );
			} );
		}
		else
		{
			Panel_Task.Hide();
		}

		float xPos = Point_PlayerDefault.position.x;
		_replayXOffsetCount = replayXOffsetTotal;

		// The player starts replayXOffsetTotal to the left of its default point, and _scrollWidth
		// adds the same amount, so the walk-in covers that offset as well as one screen width
		// (CameraHalfWidth * 2).
		Vector3 playerPosition = new Vector3( xPos - _replayXOffsetCount, Point_PlayerDefault.position.y, Point_PlayerDefault.position.z );

		if( GameParams.Instance.usingParams )
		{
			LoadNewPlayer( playerPosition, GameParams.Instance.playerCharID, GameParams.Instance.playerWandID, GameParams.Instance.playerSpellID );
		}
		else
		{
			Wands wid = ManagerGame.Instance.GetCharByID( ManagerGame.Instance.Player.CharID ).CurrentWandID;
			LoadNewPlayer( playerPosition, ManagerGame.Instance.Player.CharID, wid, ManagerGame.Instance.Player.SpellID );
		}

		_scrollWidth = ManagerParams.CameraHalfWidth * 2 + _replayXOffsetCount;
		_cameraPlayerDiffWidthAdditional = _replayXOffsetCount;

		_touchState = 0;

		_headShots = 0;

		// Animate(1) fades the panels in and, one second later, switches to START so FixedUpdate
		// begins the walk-in.
		Animate( 1 );
	}

	/// <summary>
	/// Unlike NewGame there is no walk-in scroll and no tower from the level. A single tutorial
	/// enemy is placed, and the state goes straight to GAME so the first touch can shoot.
	/// </summary>
	public void TutorialGame()
	{
		levelUpped = false;

		_lastTowerIndex = -1;

		Panel_Boosts.Hide();
		Panel_Chests.UpdateChestCount();
		Panel_Score.Activate();
		Panel_Level.Hide();
		Panel_Task.Hide();
		Panel_Chests.ToGame();

		//here create tutorial enemy
		TutorialEnemy();

		float xPos = Point_PlayerDefault.position.x;

		Vector3 playerPosition = new Vector3( xPos, Point_PlayerDefault.position.y, Point_PlayerDefault.position.z );

		Wands wid = ManagerGame.Instance.GetCharByID( ManagerGame.Instance.Player.CharID ).CurrentWandID;
		itemPlayer.UnloadAll();

		LoadNewPlayer( playerPosition, ManagerGame.Instance.Player.CharID, wid, ManagerGame.Instance.Player.SpellID );

		_scrollWidth = ManagerParams.CameraHalfWidth * 2 + _replayXOffsetCount;
		_cameraPlayerDiffWidthAdditional = _replayXOffsetCount;

		_touchState = 0;

		_headShots = 0;

		gameState = GameState.GAME;
		background.speedScale = 1;

		itemPlayer.SetCharacterState( CharAnimationState.Idle );

		tutorialMode = true;

		Game_Tutorial.SetStage( 1 );

		ManagerAnalytics.Analytics_StartTutorial();
	}

	private void TutorialEnemy()
	{
		// The enemy sits at the middle of the tower area: bottom points at x 10 and 20 give x 15,
		// and the two top points' y values are averaged the same way.
		float xPos = ( Point_Tower_BottomLeft.position.x + Point_Tower_BottomRight.position.x ) / 2;
		float yPos = ( Point_Tower_TopLeft.position.y + Point_Tower_TopRight.position.y ) / 2;

		GameObject goStand = background.arrayPrefabEnemyStand[0];

		GameObject goPlaceForEnemy = Instantiate( goStand, transform );
		ItemStand itemStand = goPlaceForEnemy.GetComponent<ItemStand>();

		Chars charID = Chars.voldemort;
		DataChar dataChar = ManagerGame.Instance.GetCharByID( charID );
		Wands wandID = dataChar.CurrentWandID;
		Spells spellID = dataChar.DefaultSpellID;

		// Taken from the same pool but kept out of _arrayItemEnemy, so FixedUpdate drives it
		// through its own null check and RemoveAllTowers never touches it.
		_itemEnemyTutorial = CreateEnemy();
		_itemEnemyTutorial.SetWandState( dataLocation.WandState );
		_itemEnemyTutorial.Activate( new Vector3( xPos, yPos, 0 ), charID, wandID, spellID, itemStand );
	}

	/// <summary>
	/// The rival goes back to the pool and the field is cleared, so FixedUpdate stops calling
	/// EnterFrame on it.
	/// </summary>
	private void TutorialEnemyRemove()
	{
		if( _itemEnemyTutorial != null )
		{
			_itemEnemyTutorial.RemoveStand();
			_itemEnemyTutorial.UnloadAll();
			_arrayItemEnemyLib.Add( _itemEnemyTutorial );
			_itemEnemyTutorial = null;
		}
	}

	public void TutorialDone()
	{
		tutorialMode = false;
		PlayerPrefs.SetInt( "TutorialDone", 1 );
		Game_Tutorial.SetStage( -1 );
	}

	public void Revive()
	{
		if( ButtonAds.Instance != null )
		{
			ButtonAds.Instance.Close(false);
		}

		// The analytics tag is built before AddRevive is called, so it carries ReviveCount as it
		// was before this revive.
		ManagerGame.Instance.Player.SubCoins( ManagerGame.Instance.ReviveCoins );
		PanelCoins.Instance.UpdateContent( true );
		ManagerAnalytics.Analytics_ResourceRemove( "Coins", ManagerGame.Instance.ReviveCoins, "revive", "revive_" + ManagerAnalytics.IntToString( ManagerGame.Instance.Player.ReviveCount ) );
		ManagerGame.Instance.Player.AddRevive();

		// Net step back of one, because CreateEnemyInstance below adds one and the end of the
		// START scroll adds another. Dying at tower 5 gives 3, then 4 here, then 5 again after the
		// walk-in, so the failed tower comes back.
		_lastTowerIndex -= 2;

		sceneFinish.Hide();
		Panel_Chests.ToGame();
		Panel_Chests.UpdateChestCount();
		Panel_Score.Show();
		Panel_Level.SetToGameState( true );

		CreateEnemyInstance();
		Panel_Boosts.Activate();

		if( ManagerGame.Instance.CurrentLocation.DataLiveTask.State == TaskState.ACTIVE || ManagerGame.Instance.CurrentLocation.DataLiveTask.State == TaskState.IDLE )
		{
			Panel_Task.SetData( ManagerGame.Instance.CurrentLocation.DataLiveTask );
			ManagerTime.Instance.Delay( 1f, () =>
			{
				Panel_Task.Animate( TaskAnimTime.BLANK );
			} );
		}
		else
		{
			Panel_Task.Hide();
		}

		float xPos = Point_PlayerDefault.position.x;
		_replayXOffsetCount = replayXOffsetTotal;

		Vector3 playerPosition = new Vector3( xPos - _replayXOffsetCount, Point_PlayerDefault.position.y, Point_PlayerDefault.position.z );

		if( GameParams.Instance.usingParams )
		{
			LoadNewPlayer( playerPosition, GameParams.Instance.playerCharID, GameParams.Instance.playerWandID, GameParams.Instance.playerSpellID );
		}
		else
		{
			Wands wid = ManagerGame.Instance.GetCharByID( ManagerGame.Instance.Player.CharID ).CurrentWandID;
			LoadNewPlayer( playerPosition, ManagerGame.Instance.Player.CharID, wid, ManagerGame.Instance.Player.SpellID );
		}

		_scrollWidth = ManagerParams.CameraHalfWidth * 2 + _replayXOffsetCount;
		_cameraPlayerDiffWidthAdditional = _replayXOffsetCount;

		// START replays the walk-in scroll; its end in FixedUpdate spawns the next tower and
		// returns control to GAME.
		gameState = GameState.START;
		itemPlayer.SetCharacterState( CharAnimationState.Walk );
	}

	public void GameOver()
	{
		_headShots = 0;

		gameState = GameState.FINISH;
		Panel_Boosts.Hide();

		UI_GameParams.SetActive( false );

		// Towers go back to the pool and the player is unloaded before the finish screen opens,
		// leaving the field empty behind it.
		RemoveAllTowers();
		itemPlayer.UnloadAll();
		Panel_Level.Animate( TaskAnimTime.FINISH );

		ManagerGame.Instance.Player.SaveBoostValues();

		// While a live task is ACTIVE or IDLE the score panel stays hidden on the finish screen;
		// otherwise it is shown.
		if( dataLocation.DataLiveTask.State == TaskState.ACTIVE || dataLocation.DataLiveTask.State == TaskState.IDLE )
		{
			Panel_Score.Hide();
		}
		else
		{
			Panel_Score.Show();
		}

		Panel_Level.SetToFinishState();

		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add( "CurrentScore", ManagerGame.Instance.Player.CurrentScore );
		sceneFinish.Activate( data );
	}

	public void Animate( int anim )
	{
		// Only the value 1 is handled; any other value does nothing.
		if( anim == 1 )
		{
			Panel_Score.GetComponent<FadeAnimator>().FadeIn();
			Panel_Chests.GetComponent<FadeAnimator>().FadeIn();
			Panel_Coins.GetComponent<FadeAnimator>().FadeIn();
			Panel_Boosts.GetComponent<FadeAnimator>().FadeIn();

			Panel_Level.Animate( TaskAnimTime.PLAYER );

			ManagerTime.Instance.Delay( 1, () =>
			{
				gameState = GameState.START;
				itemPlayer.SetCharacterState( CharAnimationState.Walk );
			} );
		}
	}

	private void LoadScene( string locationID )
	{
		// Must run before LoadNewPlayer, CreateEnemyInstance or FixedUpdate, since they read
		// background and dataLocation.
		dataLocation = ManagerGame.Instance.GetLocationByID( locationID );

		itemPlayer.SetWandState( dataLocation.WandState );

		// The previous background is destroyed first, so only one location background exists at a
		// time.
		if( background != null )
		{
			Destroy( background.gameObject );
			background = null;
		}

		//here update game scene depending on locationID
		GameObject goBackground = Resources.Load<GameObject>( "Locations/Game/Prefabs/Background_" + locationID );
		goBackground = Instantiate( goBackground, transform );

		goBackground.transform.position = new Vector3( -ManagerParams.CameraHalfWidth, -11.04f, 0 );

		background = goBackground.GetComponent<BaseBackground>();
		background.SetCameraOffset( Camera.main.transform.position.x );
		background.Activate();

		GameMusic.Instance.PlayMusic( locationID );
	}

	public void LoadNewPlayer( Vector3 position, Chars charID, Wands wandID, Spells spellID )
	{
		// The int overload of Random.Range excludes its upper bound, so any stand in the list can
		// be picked and the index never runs past the end.
		int itemIndex = Random.Range( 0, background.arrayPrefabPlayerStand.Count );
		GameObject goStand = background.arrayPrefabPlayerStand[itemIndex];

		GameObject goPlaceForPlayer = Instantiate( goStand, transform );
		ItemStand itemStand = goPlaceForPlayer.GetComponent<ItemStand>();

		// A WATER stand lifts the player 0.3 units. position is a Vector3 parameter, a value type,
		// so the caller's vector is unchanged.
		if( itemStand.standType == StandType.WATER )
		{
			position.y += 0.3f;
		}

		itemPlayer.Activate( position, charID, wandID, spellID, itemStand );
	}

	private void UnloadScene()
	{
		if( background != null )
		{
			Destroy( background.gameObject );
		}

		background = null;
	}

	private void RemoveAllTowers()
	{
		if( _arrayItemEnemy != null )
		{
			// Runs backwards so RemoveAt does not shift entries that are still to be visited.
			for( int i = _arrayItemEnemy.Count - 1 ; i >= 0 ; i-- )
			{
				ItemEnemy itemEnemy = _arrayItemEnemy[i];

				if( itemEnemy.rewardChest != null )
				{
					itemEnemy.rewardChest.Clear();
					itemEnemy.rewardChest = null;
				}

				itemEnemy.UnloadAll();
				itemEnemy.RemoveStand();
				_arrayItemEnemy.RemoveAt( i );
				_arrayItemEnemyLib.Add( itemEnemy );
			}
		}
	}

	/// <summary>
	/// Reuses the first pooled enemy when one exists; a new instance is created only when the pool
	/// is empty.
	/// </summary>
	private ItemEnemy CreateEnemy()
	{
		ItemEnemy itemEnemy;

		if( _arrayItemEnemyLib.Count == 0 )
		{
			GameObject goEnemy = Instantiate( prefabEnemy, transform );
			itemEnemy = goEnemy.GetComponent<ItemEnemy>();
		}
		else
		{
			itemEnemy = _arrayItemEnemyLib[0];

			_arrayItemEnemyLib.RemoveAt( 0 );
		}

		return itemEnemy;
	}

	private void CreateEnemyInstance()
	{
		// The index advances even when no tower is spawned. With 10 towers, index 9 becomes 10 and
		// the call returns; a further call moves it to 11.
		_lastTowerIndex++;

		if( ManagerGame.Instance.CurrentLevel.ArrayTowers.Count <= _lastTowerIndex )
		{
			return;
		}

		float xPos = Camera.main.transform.position.x + ManagerParams.CameraHalfWidth;

		int kills = PlayerPrefs.GetInt( "TotalKills" );
		float delta = 1f;

		// For the first two kills the horizontal spread shrinks to 30% and then 50% of the tower
		// area, keeping early towers nearer the area's left edge.
		if( kills == 0 )
		{
			delta = 0.3f;
		}
		else if( kills == 1 )
		{
			delta = 0.5f;
		}

		// Spawns one full screen width (CameraHalfWidth * 2) to the right of the camera centre,
		// plus the tower area's local x offset, so the tower scrolls into view on the next walk.
		xPos += ManagerParams.CameraHalfWidth + Point_Tower_BottomLeft.localPosition.x;
		float horRange = Point_Tower_BottomRight.localPosition.x - Point_Tower_BottomLeft.localPosition.x;
		float rnd = Random.Range( 0f, horRange * delta );
		xPos += rnd;

		// Higher spots open up further right. With horRange 10, rnd 5 and vertical spans of 2 and
		// 4, yPos2 is yPos1 + 6 * 0.5 = yPos1 + 3, and yPos is drawn between the two.
		float verRangeLeft = Mathf.Abs( Point_Tower_TopLeft.position.y - Point_Tower_BottomLeft.position.y );
		float verRangeRight = Mathf.Abs( Point_Tower_TopRight.position.y - Point_Tower_BottomRight.position.y );
		float yPos1 = Point_Tower_BottomLeft.position.y;
		float yPos2 = yPos1 + ( verRangeLeft + verRangeRight ) * ( rnd / horRange );

		float yPos = Random.Range( yPos1, yPos2 );

		int itemIndex = Random.Range( 0, background.arrayPrefabEnemyStand.Count );
		GameObject goStand = background.arrayPrefabEnemyStand[itemIndex];

		GameObject goPlaceForEnemy = Instantiate( goStand, transform );
		ItemStand itemStand = goPlaceForEnemy.GetComponent<ItemStand>();

		Chars charID;

		// With custom parameters every tower uses the one enemy character given; otherwise the
		// location supplies the next one.
		if( GameParams.Instance.usingParams )
		{
			charID = GameParams.Instance.enemyCharID;
		}
		else
		{
			charID = dataLocation.GetNextEnemy();
		}

		DataChar dataChar = ManagerGame.Instance.GetCharByID( charID );
		Wands wandID = dataChar.CurrentWandID;
		Spells spellID = dataChar.DefaultSpellID;

		ItemEnemy itemEnemy = CreateEnemy();
		itemEnemy.SetWandState( dataLocation.WandState );
		// The enemy is listed before Activate, so FixedUpdate and CallBackPlayer treat it as on
		// the field from this point.
		_arrayItemEnemy.Add( itemEnemy );

		itemEnemy.Activate( new Vector3( xPos, yPos, 0 ), charID, wandID, spellID, itemStand );

		DataTower dataTower = ManagerGame.Instance.CurrentLevel.ArrayTowers[_lastTowerIndex];

		// A chest goes under the tower only if this tower has one that was not yet taken. When the
		// chest reports back, the chest counter is refreshed.
		if( dataTower.HasChest && dataTower.ChestTaken == false )
		{
			GameObject goChest = Instantiate( prefabChest, transform );
			itemEnemy.rewardChest = goChest.GetComponent<ItemChestToTake>();
			itemEnemy.rewardChest.SetChest( dataTower, itemEnemy.transform.position.x + ManagerParams.ChestPlaceUnderTower );
			StartCoroutine( itemEnemy.rewardChest.SetCallback( (ItemChestToTake itemChestToTake) =>
			{
				itemChestToTake.RemoveCallBack();
				Panel_Chests.UpdateChestCount();
			} ) );
		}
	}

	public float CameraLeftX
	{
		get
		{
			// orthographicSize times the aspect ratio is half the visible width of an orthographic
			// camera, so this gives the left screen edge in world x.
			return Camera.main.transform.position.x - Camera.main.orthographicSize * Screen.width / Screen.height;
		}
	}

	/// <summary>
	/// Doubles the background scroll speed and sets a walk of exactly one screen width to reach the
	/// next tower. The end of TONEXT in FixedUpdate spawns the tower after it.
	/// </summary>
	public void ScrollOne()
	{
		background.speedScale = 2;
		_scrollWidth = ManagerParams.CameraHalfWidth * 2;

		gameState = GameState.TONEXT;
		itemPlayer.SetCharacterState( CharAnimationState.Walk );
	}

	public void MakeBlankFinish()
	{
		Panel_Task.JustHide();
		Panel_Level.Hide();
		UI_Game.SetActive( false );

		Image_Shadow.SetActive( false );

		sceneFinish.JustHide();
	}

	/// <summary>
	/// Undoes MakeBlankFinish. The shadow is skipped for a background whose instance name is
	/// "Background_Sea(Clone)"; Instantiate adds "(Clone)", so this matches the location ID "Sea".
	/// </summary>
	public void NormalFinish()
	{
		if( Panel_Task.active )
		{
			Panel_Task.Show();
		}
		Panel_Level.Show();
		UI_Game.SetActive( true );
		if( background.gameObject.name != "Background_Sea(Clone)" )
		{
			Image_Shadow.SetActive( true );
		}

		sceneFinish.Show();
	}

	private void TaskChestGo( Chests chestID )
	{
		ManagerSounds.PlayEffect( "fx_success1" );

		// The chest is parented to the camera, and both positions are converted into camera-local
		// space so it stays fixed on screen while it flies from the task panel to the chest icon.
		GameObject goChestTask = Instantiate( prefabChest, Camera.main.transform );
		ItemChestToTake rewardChest = goChestTask.GetComponent<ItemChestToTake>();
		Vector3 pos = Camera.main.transform.InverseTransformPoint( Panel_Task.transform.position );
		rewardChest.SetChest( chestID, pos );
		ManagerGame.Instance.Player.AddChestForTask( Panel_Task.dataLiveTask );

		pos = Camera.main.transform.InverseTransformPoint( Panel_Chests.GO_Icon.transform.position );
		rewardChest.AnimateAwardTask( pos );
		StartCoroutine( rewardChest.SetCallback( (ItemChestToTake itemChestToTake) =>
		{
			rewardChest.Clear();
			Panel_Chests.UpdateChestCount();
		} ) );
	}

	public void CallBackEnemy( string message, ItemEnemy itemEnemy )
	{
		// Enemy reports are ignored unless the game is waiting for a shot.
		if( gameState != GameState.GAME )
		{
			return;
		}

		if( message == "Hit" )
		{

		}
	}

	public void CallBackPlayer( string message, string value, ItemBullet itemBullet = null )
	{
		if( message == "BulletHit" )
		{
			// Tutorial hit: a fixed 10 coins, then after two seconds the tutorial flag is saved,
			// the tutorial enemy is pooled and a normal NewGame begins.
			if( tutorialMode )
			{
				int coin = 10;
				coinParticles.Activate( _itemEnemyTutorial.transform.position, coin, Panel_Coins.transform.position );
				ManagerGame.Instance.Player.AddCoinsFromHit( coin );
				itemBullet.HitBonus();

				Game_Tutorial.SetStage( 3 );

				ManagerTime.Instance.Delay( 2f, () =>
				{
					ManagerAnalytics.Analytics_FinishTutorial();
					itemPlayer.UnloadAll();
					TutorialDone();
					TutorialEnemyRemove();
					NewGame();
				} );
			}
			else
			{
				// Persists the kill total that CreateEnemyInstance reads to narrow the first two
				// tower spreads.
				int kills = PlayerPrefs.GetInt("TotalKills");
				kills += 1;
				PlayerPrefs.SetInt("TotalKills", kills);

				ItemEnemy itemEnemyZero = _arrayItemEnemy[0];

				if( value == "Body" )
				{
					_headShots = 0;
					// The X2 boost doubles the payout and shows the X2 marker above the enemy.
					int delta2X = ManagerGame.Instance.Player.dataBoostX2.State == BoostState.ACTIVE ? 2 : 1;

					int coin = ManagerGame.Instance.GetWinCoins(HitPlace.BODY) * delta2X;

					if( delta2X == 2 )
					{
						_item2X.Activate( itemEnemyZero.transform.position );
					}

					coinParticles.Activate( itemEnemyZero.transform.position, coin, Panel_Coins.transform.position );
					ManagerGame.Instance.Player.AddCoinsFromHit( coin );

					ManagerAnalytics.Analytics_ResourceAdd( "Coins", coin, "kill", "body" );
				}
				else if( value == "Head" )
				{
					_headShots++;
					int delta2X = ManagerGame.Instance.Player.dataBoostX2.State == BoostState.ACTIVE ? 2 : 1;

					Item_HeadShot.Activate( _headShots );
					if( delta2X == 2 )
					{
						_item2X.Activate( itemEnemyZero.transform.position );
					}

					int coin = 0;

					// At BonusStartAt head shots in a row the payout switches to the bonus
					// formula; below that a head shot pays the HEAD amount times the boost.
					if( _headShots >= ManagerGame.Instance.BonusStartAt ) //bonus
					{
						itemBullet.HitBonus();
						ManagerSounds.PlayEffect( "fx_bonushit" );

						coin = ManagerGame.Instance.GetWinCoins( HitPlace.BONUS );

						// Example: coin 10, BonusMult 1.5, curBonus 2 and no boost give 22.5. That
						// is cut to 22 and, having a remainder, raised to 23, so positive values
						// round up.
						int curBonus = _headShots - (int)ManagerParams.HeadShootBonus + 1;
						float bonusValue = coin * Mathf.Pow( ManagerGame.Instance.BonusMult, curBonus );
						bonusValue *= delta2X;

						int intBonus = (int)bonusValue;
						float remain = bonusValue - intBonus;

						if( 0 < remain )
						{
							intBonus++;
						}

						// The floating text shows only the extra over the base amount, 23 - 10 =
						// "+13", while the full 23 is credited.
						_itemCoinsText.Activate( itemEnemyZero.transform.position, "+" + ( intBonus - coin ) );
						ManagerAnalytics.Analytics_ResourceAdd( "Coins", intBonus, "kill", "head" );

						ManagerGame.Instance.Player.AddCoinsFromHit( intBonus );
					}
					else //not bonus
					{
						itemBullet.HitBonus();
						ManagerSounds.PlayEffect( "fx_bonushit" );

						coin = ManagerGame.Instance.GetWinCoins( HitPlace.HEAD ) * delta2X;
						ManagerGame.Instance.Player.AddCoinsFromHit( coin );
					}

					// Particles carry the base coin value in both branches, also when the bonus
					// amount credited above is larger.
					coinParticles.Activate( itemEnemyZero.transform.position, coin, Panel_Coins.transform.position );
				}

				DataTaskLive dataTaskLive = ManagerGame.Instance.CurrentLocation.DataLiveTask;

				// AddKill returning true means the task changed. A FINISHED task also sends its
				// chest to the chest icon, and the score panel steps aside for 1.3 seconds either
				// way.
				if( dataTaskLive.AddKill( itemEnemyZero.charID ) )
				{
					if( dataTaskLive.State == TaskState.FINISHED )
					{
						Panel_Task.UpdateContent();
						Panel_Task.Animate( TaskAnimTime.TASK );
						Panel_Score.HideForTime( 1.3f );
						TaskChestGo( dataTaskLive.ChestID );
					}
					else
					{
						Panel_Task.UpdateContent();
						Panel_Task.Animate( TaskAnimTime.TASK );
						Panel_Score.HideForTime( 1.3f );
					}
				}
			}
		}
		else if( message == "BulletsFinished" )
		{
			if( value == "Shield" )
			{
				// A shield outcome hands control back to GAME so the player can shoot again.
				gameState = GameState.GAME;
			}
			else if( value == "GameOver" )
			{
				// A tutorial miss shows stage 2 and, after one second, rebuilds the tutorial round
				// with a fresh enemy.
				if( tutorialMode )
				{
					Game_Tutorial.SetStage( 2 );

					ManagerTime.Instance.Delay( 1f, () =>
					{
						TutorialEnemyRemove();
						TutorialGame();
					} );
				}
				else
				{
					// Outside the tutorial, the front enemy turns to aim at the player's centre.
					ItemEnemy itemEnemyZero = _arrayItemEnemy[0];
					itemEnemyZero.AimAt( itemPlayer.Point_Center.position );
				}
			}
			else if( value == "Next" )
			{
				if( tutorialMode )
				{
					return;
				}

				// WAITNEXT keeps the player updating but ignores touches until ScrollOne switches
				// to TONEXT.
				gameState = GameState.WAITNEXT;

				ItemEnemy itemEnemyZero = _arrayItemEnemy[0];

				if( ManagerGame.Instance.Player.AddScore() )
				{
				}

				Panel_Score.UpdateScore( ManagerGame.Instance.Player.CurrentScore );

				if( itemEnemyZero.rewardChest != null )
				{
					// Tower position as a fraction of the level: tower 3 of 10 gives 0.3.
					float pos = (float)itemEnemyZero.rewardChest.dataTower.TowerIndex / (float)ManagerGame.Instance.CurrentLevel.ArrayTowers.Count;
					ManagerGame.Instance.Player.AddChestForLevel( itemEnemyZero.rewardChest.dataTower.ChestID, ManagerGame.Instance.CurrentLevel.Level, pos );

					ManagerGame.Instance.CurrentLevel.TakeTowerChest( itemEnemyZero.rewardChest.dataTower.TowerIndex );
					itemEnemyZero.rewardChest.AnimateAward( Panel_Chests.GO_Icon.transform.position );
					Panel_Level.CheckTower( itemEnemyZero.rewardChest.dataTower.TowerIndex );
					Panel_Level.UpdateChests();
					itemEnemyZero.rewardChest = null;

					// Level up resets _lastTowerIndex to -1 and spawns tower 0 of the new level at
					// once. The end of the coming scroll then spawns tower 1.
					if( ManagerGame.Instance.CurrentLevel.AddKill() )//level up
					{
						levelUpped = true;
						Item_HeadShot.Hide();

						ManagerGame.Instance.LevelUp();
						ManagerGame.Instance.CurrentLevel.NewGame();
						Panel_LevelUp.Activate( ManagerGame.Instance.CurrentLevel.Level );
						Panel_Level.LevelUp( ManagerGame.Instance.CurrentLevel.CurrentDataLevel );
						_lastTowerIndex = -1;
						CreateEnemyInstance();

						ManagerTime.Instance.Delay( 1.9f, () =>
						{
							ScrollOne();
						} );
					}
					else
					{
						// The delay before scrolling depends on the path: 1.9 s with chest and
						// level up, 1.5 s with a chest, 1.4 s with a level up, 0.7 s otherwise.
						ManagerTime.Instance.Delay( 1.5f, () =>
						{
							ScrollOne();
						} );
					}

					Panel_Level.UpdatePlayerPlace( ManagerGame.Instance.CurrentLevel.CurrentTowerIndex );
				}
				else//no chest
				{
					if( ManagerGame.Instance.CurrentLevel.AddKill() )
					{
						Item_HeadShot.Hide();
						levelUpped = true;

						ManagerGame.Instance.LevelUp();
						ManagerGame.Instance.CurrentLevel.NewGame();
						Panel_LevelUp.Activate( ManagerGame.Instance.CurrentLevel.Level );
						Panel_Level.LevelUp( ManagerGame.Instance.CurrentLevel.CurrentDataLevel );
						_lastTowerIndex = -1;
						CreateEnemyInstance();

						ManagerTime.Instance.Delay( 1.4f, () =>
						{
							ScrollOne();
						} );
					}
					else //just next
					{
						ManagerTime.Instance.Delay( 0.7f, () =>
						{
							ScrollOne();
						} );
						Panel_Level.UpdatePlayerPlace( ManagerGame.Instance.CurrentLevel.CurrentTowerIndex );
					}
				}
			}
		}
		else if( message == "GameOver" )
		{
			// GameOver runs 0.4 seconds after the player reports it.
			ManagerTime.Instance.Delay( 0.4f, () =>
			{
				GameOver();
			} );
		}
	}

	public void Trigger_TouchDown()
	{
		// Only records the touch. FixedUpdate acts on it in GAME, so a press made during a scroll
		// is kept and fires once GAME is reached.
		_touchState = 1;

		if( tutorialMode )
		{
			Game_Tutorial.SetStage( -2 );
		}
	}

	public void Trigger_TouchUp()
	{
		_touchState = 3;
	}

	public PanelBoostsInGame CreatePanelBoosts()
	{
		// The panel is created once and reused; each call only reactivates it.
		if( _panelBoostsInGame == null )
		{
			GameObject goPanel = Instantiate( prefabPanelBoostsInGame, GO_Content.transform );
			_panelBoostsInGame = goPanel.GetComponent<PanelBoostsInGame>();
		}

		_panelBoostsInGame.Activate();

		return _panelBoostsInGame;
	}

	void FixedUpdate()
	{
		// WAIT and FINISH skip the whole step, including the background, enemy updates and the
		// off-screen check.
		if( gameState == GameState.WAIT || gameState == GameState.FINISH )
		{
			return;
		}

		if( gameState == GameState.START )
		{
			// The last step is clamped so the walk covers exactly _scrollWidth. With 0.5 left and
			// a step of 0.8, _scrollWidth becomes -0.3 and the step shrinks to 0.5.
			float moveWidth = MoveSpeed * Time.deltaTime;
			_scrollWidth -= moveWidth;
			if( _scrollWidth < 0 )
			{
				moveWidth += _scrollWidth;
				_scrollWidth = 0;
				gameState = GameState.GAME;
				CreateEnemyInstance();
				background.speedScale = 1;

				itemPlayer.SetCharacterState( CharAnimationState.Idle );
			}

			itemPlayer.EnterFrame( moveWidth );
			// The extra camera offset fades as the scroll runs out. With an offset of 4 and a
			// denominator of 24, 12 units remaining give rate 0.5, so the camera sits 2 units
			// beyond its usual distance from the player.
			float rate = _scrollWidth / ( ManagerParams.SceneWidth + _replayXOffsetCount );
			TrCamera.position = new Vector3( itemPlayer.transform.position.x + _cameraPlayerDiffWidth + _cameraPlayerDiffWidthAdditional * rate, TrCamera.position.y, TrCamera.position.z );
		}
		else if( gameState == GameState.TONEXT )
		{
			float moveWidth = MoveSpeed * Time.deltaTime;
			_scrollWidth -= moveWidth;
			if( _scrollWidth < 0 )
			{
				moveWidth += _scrollWidth;
				_scrollWidth = 0;
				gameState = GameState.GAME;
				CreateEnemyInstance();
				background.speedScale = 1;
				itemPlayer.SetCharacterState( CharAnimationState.Idle );
			}

			itemPlayer.EnterFrame( moveWidth );
			// TONEXT follows the player at the plain offset, with no extra shift.
			TrCamera.position = new Vector3( itemPlayer.transform.position.x + _cameraPlayerDiffWidth, TrCamera.position.y, TrCamera.position.z );
		}
		else if( gameState == GameState.GAME )
		{
			// Touch state 1 becomes 2 and the aim starts; state 3 in SHOOTING becomes 4 and fires.
			// Each touch is consumed once.
			if( _touchState == 1 )
			{
				_touchState = 2;
				gameState = GameState.SHOOTING;
				itemPlayer.TouchDown();
			}

			itemPlayer.EnterFrame( 0 );
		}
		else if( gameState == GameState.SHOOTING )
		{
			if( _touchState == 3 )
			{
				_touchState = 4;
				gameState = GameState.SHOOT;
				itemPlayer.Shoot();
			}

			itemPlayer.EnterFrame( 0 );
		}
		else if( gameState == GameState.SHOOT || gameState == GameState.WAITNEXT )
		{
			itemPlayer.EnterFrame( 0 );
		}
		else if( gameState == GameState.REPLAY )
		{
			float moveWidth = MoveSpeed * Time.deltaTime;
			_scrollWidth -= moveWidth;
			if( _scrollWidth < 0 )
			{
				moveWidth += _scrollWidth;
				_scrollWidth = 0;
				gameState = GameState.GAME;
				CreateEnemyInstance();
				background.speedScale = 1;
				itemPlayer.SetCharacterState( CharAnimationState.Idle );
			}

			itemPlayer.EnterFrame( moveWidth );
			float rate = _scrollWidth / ( ManagerParams.SceneWidth + _replayXOffsetCount );
			TrCamera.position = new Vector3( itemPlayer.transform.position.x + _cameraPlayerDiffWidth + _cameraPlayerDiffWidthAdditional * rate, TrCamera.position.y, TrCamera.position.z );
		}

		// Runs after the camera has moved for this step, so the background follows the new left
		// edge.
		background.FallowCameraX( CameraLeftX );

		if( _itemEnemyTutorial != null )
		{
			_itemEnemyTutorial.EnterFrame( 0 );
		}

		for( int i = 0 ; i < _arrayItemEnemy.Count ; i++ )
		{
			_arrayItemEnemy[i].EnterFrame( 0 );
		}

		// At most the oldest enemy is retired per step, once its XValue is left of the screen; its
		// chest is cleared and the enemy returns to the pool.
		if( _arrayItemEnemy.Count > 0 )
		{
			ItemEnemy itemEnemy = _arrayItemEnemy[0];

			if( itemEnemy.XValue < CameraLeftX )
			{
				if( itemEnemy.rewardChest != null )
				{
					itemEnemy.rewardChest.Clear();
					itemEnemy.rewardChest = null;
				}

				itemEnemy.RemoveStand();
				itemEnemy.UnloadAll();
				_arrayItemEnemyLib.Add( itemEnemy );
				_arrayItemEnemy.RemoveAt( 0 );
			}
		}
	}

	public void InitSpell()
	{
		// When no test spell is stored yet, s04 is stored first so Enum.Parse has a name to read.
		if( PlayerPrefs.GetString( "TestSpell" ) == string.Empty )
		{
			PlayerPrefs.SetString( "TestSpell", Spells.s04.ToString() );
		}

		testSpellID = (Spells)System.Enum.Parse( typeof( Spells ), PlayerPrefs.GetString( "TestSpell" ) );
		Text_SpellID.text = testSpellID.ToString();
		itemPlayer.LoadSpell( testSpellID );
	}

	public void Trigger_ButtonClick_NextSpell()
	{
		int next = 0;
		System.Array arr = System.Enum.GetValues( typeof( Spells ) );

		// Steps to the next enum value and wraps around: with three values, index 2 goes to 0. If
		// the current spell is not found, next stays 0 and the first value is used.
		for( int i = 0 ; i < arr.Length ; i++ )
		{
			Spells spell = (Spells)arr.GetValue( i );

			if( spell == testSpellID )
			{
				if( i == arr.Length - 1 )
				{
					next = 0;
				}
				else
				{
					next = i + 1;
				}

				break;
			}
		}

		testSpellID = (Spells)arr.GetValue( next );
		PlayerPrefs.SetString( "TestSpell", testSpellID.ToString() );
		Text_SpellID.text = testSpellID.ToString();
		itemPlayer.LoadSpell( testSpellID );
	}

	public void Trigger_ButtonClick_LoadSpell()
	{
		Text_SpellID.text = testSpellID.ToString();
		PlayerPrefs.SetString( "TestSpell", testSpellID.ToString() );
		itemPlayer.LoadSpell( testSpellID );
	}
}
