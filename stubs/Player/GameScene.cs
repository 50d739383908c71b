// Stands in for the Unity scene file "Game" (the duel): builds its objects in code, holding only
// the components, named children, lists, tags, positions and prefabs that the game's code looks up;
// the engine fills the other serialized fields with blanks. Player.Run calls Register().
//
// Layout (world units). The camera is orthographic with half height 11.04, so a 1080x1920 screen
// is 12.42 wide: ManagerParams.SceneWidth, and SceneGame.LoadScene puts the background's corner at
// (-half width, -11.04). The stand points are children of the camera, so they hold on every screen
// the run scrolls to: CreateEnemyInstance adds Point_Tower_BottomLeft.localPosition.x to a camera x,
// and NewGame/Revive/TutorialGame start the player at Point_PlayerDefault.position, then walk one
// screen (camera and player move together). The player stands left of the centre; the
// Point_Tower_* box, to the right, is where rivals stand. Rivals stand at or a little below the
// player's level: ItemEnemy.AimAt points the arm of its mirrored model at the player, and the shot
// leaves along the wand's rotation plus 180 degrees, which only meets the player when the two
// stand about level.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static GamePrefabs;

public static class GameScene
{
    public const float CameraSize = 11.04f;   // Camera.orthographicSize (half height)

    // The scene's prefab references that need the engine's blanks (texts, images, groups) are
    // registered under paths of their own and fetched with Resources.Load.
    const string Prefabs = "Game/Prefabs/";

    // The enemy prefab is made here, outside any build, so the engine leaves its empty slots
    // unfilled: they must stay null as in the prefab file (SceneGame reads rewardChest != null as
    // "this rival guards a chest"; Character's _itemWand/_itemSpell are loaded on Activate).
    static GameObject enemyPrefab;

    public static void Register()
    {
        GamePrefabs.Register();
        enemyPrefab = Enemy();
        EngineLoop.RegisterPrefab(Prefabs + "Item_CoinsText", CoinsText);
        EngineLoop.RegisterPrefab(Prefabs + "ItemChestOnLine", ChestOnLine);
        EngineLoop.RegisterPrefab(Prefabs + "PanelBoostsInGame", BoostsInGame);
        EngineLoop.RegisterPrefab(Prefabs + "PanelNewItems", () => Popup<PanelNewItems>("PanelNewItems"));
        EngineLoop.RegisterPrefab(Prefabs + "PanelNotEnoughCoins", () => Popup<PanelNotEnoughCoins>("PanelNotEnoughCoins"));
        EngineLoop.RegisterScene("Game", Build);
    }

    static GameObject Load(string name) { return Resources.Load<GameObject>(Prefabs + name); }

    static void Build()
    {
        GameObject cam = Obj("Main Camera", null);
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0f, 0f, -10f);
        cam.AddComponent<Camera>().orthographicSize = CameraSize;

        Obj("GameParams", null).AddComponent<GameParams>().usingParams = false;
        Obj("GameMusic", null).AddComponent<GameMusic>();

        GameObject canvas = Obj("Canvas", null);
        canvas.AddComponent<Canvas>();

        // The stand points ride with the camera (children of it, at z 0 in the world).
        SceneGame game = Obj("SceneGame", null).AddComponent<SceneGame>();
        Transform g = game.transform, v = cam.transform;
        game.Point_PlayerDefault = Obj("Point_PlayerDefault", v, -3.6f, -2.5f).transform;
        game.Point_Tower_BottomLeft = Obj("Point_Tower_BottomLeft", v, 1.0f, -3.3f).transform;
        game.Point_Tower_BottomRight = Obj("Point_Tower_BottomRight", v, 4.5f, -3.3f).transform;
        game.Point_Tower_TopLeft = Obj("Point_Tower_TopLeft", v, 1.0f, -2.8f).transform;
        game.Point_Tower_TopRight = Obj("Point_Tower_TopRight", v, 4.5f, -2.5f).transform;
        foreach (Transform point in v) point.localPosition += new Vector3(0f, 0f, 10f);
        game.replayXOffsetTotal = 3f;   // a new run walks in from just off the left edge
        game.itemPlayer = Wizard(g);
        game.coinParticles = CoinFlight(g);
        game.prefabEnemy = enemyPrefab;
        game.prefabChest = TowerChest();
        game.prefabItem2X = Item2X();
        game.Item_CoinsText = Load("Item_CoinsText");
        game.prefabPanelBoostsInGame = Load("PanelBoostsInGame");

        // The HUD and the screens over it.
        Transform c = canvas.transform;
        game.GO_Content = Obj("GO_Content", c);   // holds the in-game boosts panel when it opens
        GameObject hud = Obj("UI_Game", c);
        game.UI_Game = hud;
        Transform h = hud.transform;
        game.Panel_Score = Score(h);
        game.Panel_Chests = ChestsPanel(h);
        game.Panel_Coins = CoinsPanel(h);
        game.Panel_Boosts = BoostsPanel(h);
        game.Panel_Level = Level(h);
        game.Panel_Task = TaskPanel(h, "Panel_Task");
        game.Item_HeadShot = Add<ItemHeadShot>("Item_HeadShot", h);
        game.Text_SpellID = Add<Text>("Text_SpellID", h);
        game.Panel_LevelUp = LevelUp(c);
        game.Game_Tutorial = Add<GameTutorial>("Game_Tutorial", c);
        game.sceneFinish = Finish(c);
    }

    // ------------------------------------------------------------------ world

    // The arm rises from level (0 degrees) at WandSpeed degrees a second while the touch is held
    // and fires at release or at 90 degrees.
    static ItemPlayer Wizard(Transform parent)
    {
        ItemPlayer player = Add<ItemPlayer>("ItemPlayer", parent);
        player.armAngleMin = 0f;
        player.armAngleMax = 90f;

        // Aim dots beyond the wand tip: one, or three with the BIGWAND boost (WandTarget.SetSize).
        WandTarget target = Add<WandTarget>("Wand_Target", player.transform);
        target.distanceFromTop = 0.5f;
        target.arrayPoints = new SpriteRenderer[3];
        for (int i = 0; i < 3; i++) target.arrayPoints[i] = Add<SpriteRenderer>("Point" + i, target.transform, 0.4f * i, 0f);
        player.Wand_Target = target;

        // The SHIELD boost: a trigger around the body that stops enemy bullets (tag "Shield").
        ItemShield shield = Add<ItemShield>("Item_Shield", player.transform);
        shield.gameObject.tag = "Shield";
        CircleCollider2D ring = shield.gameObject.AddComponent<CircleCollider2D>();
        ring.radius = 1.8f;
        ring.isTrigger = true;
        ring.enabled = false;
        shield.collider2DShield = ring;
        shield.sprite = shield.gameObject.AddComponent<SpriteRenderer>();
        shield.Text_Block = Add<SpriteRenderer>("Text_Block", shield.transform).transform;
        shield.opacityMax = 0.8f;
        shield.timeForEnable = 0.2f;
        shield.timeForDisable = 0.3f;
        shield.timeForDeffend = 0.3f;
        player.Item_Shield = shield;
        return player;
    }

    static GameObject Enemy()
    {
        GameObject root = EngineLoop.NewPrefab("ItemEnemy");
        ItemEnemy enemy = root.AddComponent<ItemEnemy>();
        enemy.armSpeed = 85f;
        enemy.armAngleMin = 0f;
        enemy.armAngleMax = 90f;
        return root;
    }

    // Coins fly from a hit to the coins panel: out with a damped speed, then to the panel.
    static CoinParticles CoinFlight(Transform parent)
    {
        CoinParticles coins = Add<CoinParticles>("CoinParticles", parent);
        GameObject coin = EngineLoop.NewPrefab("ItemCoin");
        coin.AddComponent<SpriteRenderer>();
        coin.AddComponent<ItemCoin>();
        coins.prefabCoin = coin;
        coins.speedMin = 4f;   // ItemCoin takes 0.1 off the speed every frame: below ~3.5 it never arrives
        coins.speedMax = 6f;
        coins.distanceMin = 0.8f;
        coins.distanceMax = 1.6f;
        return coins;
    }

    static GameObject TowerChest()
    {
        GameObject root = EngineLoop.NewPrefab("ItemChestToTake");
        root.AddComponent<ItemChestToTake>().spriteRenderer = Add<SpriteRenderer>("Sprite", root.transform);
        return root;
    }

    static GameObject Item2X()
    {
        GameObject root = EngineLoop.NewPrefab("Item2X");
        Item2X x2 = root.AddComponent<Item2X>();
        x2.sprite = root.AddComponent<SpriteRenderer>();
        x2.diffY = 1.2f;
        x2.time = 0.6f;
        root.SetActive(false);   // Activate shows it
        return root;
    }

    static GameObject CoinsText()
    {
        GameObject root = EngineLoop.NewPrefab("Item_CoinsText");
        root.AddComponent<ItemCoinsText>();
        root.SetActive(false);   // Activate shows it
        return root;
    }

    // ------------------------------------------------------------------ HUD

    // A panel that fades in with the run (SceneGame.Animate: GetComponent<FadeAnimator>()).
    static T Faded<T>(string name, Transform parent) where T : Component
    {
        GameObject go = Obj(name, parent);
        FadeAnimator fade = go.AddComponent<FadeAnimator>();
        fade.fadeInTime = 0.3f;
        fade.fadeOutTime = 0.3f;
        return go.AddComponent<T>();
    }

    static PanelScore Score(Transform parent)
    {
        PanelScore panel = Faded<PanelScore>("Panel_Score", parent);
        panel.GO_Content = Obj("GO_Content", panel.transform);
        panel.Text_Score = Add<Text>("Text_Score", panel.GO_Content.transform);
        return panel;
    }

    static PanelChestsButton ChestsPanel(Transform parent)
    {
        PanelChestsButton panel = Faded<PanelChestsButton>("Panel_Chests", parent);
        panel.button = panel.gameObject.AddComponent<Button>();
        panel.Back_Active = Add<Image>("Back_Active", panel.transform).gameObject;
        panel.GO_Icon = Add<Image>("GO_Icon", panel.transform).gameObject;
        return panel;
    }

    static PanelCoins CoinsPanel(Transform parent)
    {
        PanelCoins panel = Faded<PanelCoins>("Panel_Coins", parent);
        panel.GO_Content = Obj("GO_Content", panel.transform);
        panel.Text_Coins = Add<Text>("Text_Coins", panel.GO_Content.transform);
        return panel;
    }

    static PanelBoosts BoostsPanel(Transform parent)
    {
        PanelBoosts panel = Faded<PanelBoosts>("Panel_Boosts", parent);
        panel.saveTime = 5f;   // boost times are saved every 5 s of play
        return panel;
    }

    // The level line: chests along it (prefabChest), the player's mark (PlayerCurrent/Killed).
    static PanelLevel Level(Transform parent)
    {
        PanelLevel panel = Obj("Panel_Level", parent).AddComponent<PanelLevel>();
        panel.GO_Content = Obj("GO_Content", panel.transform);
        panel.GO_Content.AddComponent<CanvasGroup>();
        panel.PlayerCurrent = Add<Image>("PlayerCurrent", panel.GO_Content.transform).gameObject;
        panel.PlayerKilled = Add<Image>("PlayerKilled", panel.GO_Content.transform).gameObject;
        panel.prefabChest = Load("ItemChestOnLine");
        return panel;
    }

    static GameObject ChestOnLine()
    {
        GameObject root = EngineLoop.NewPrefab("ItemChestOnLine");
        root.AddComponent<ItemChestOnLine>();
        return root;
    }

    // The location task badge (in the HUD and on the finish screen): its texts sit in GO_Content,
    // which Hide turns off.
    static PanelTask TaskPanel(Transform parent, string name)
    {
        PanelTask panel = Obj(name, parent).AddComponent<PanelTask>();
        panel.GO_Content = (RectTransform)Obj("GO_Content", panel.transform).transform;
        panel.Text_ReviveCoins = Add<Text>("Text_ReviveCoins", panel.GO_Content);
        panel.Image_Enemy = Add<Image>("Image_Enemy", panel.GO_Content);
        return panel;
    }

    static PanelLevelUp LevelUp(Transform parent)
    {
        PanelLevelUp panel = Obj("Panel_LevelUp", parent).AddComponent<PanelLevelUp>();
        panel.animatorPanelLevelUp = panel.gameObject.AddComponent<Animator>();
        panel.GO_Content = Obj("GO_Content", panel.transform);
        panel.Text_Level = Add<Text>("Text_Level", panel.GO_Content.transform);
        return panel;
    }

    // ------------------------------------------------------------------ finish screen

    static SceneFinish Finish(Transform parent)
    {
        SceneFinish finish = Obj("SceneFinish", parent).AddComponent<SceneFinish>();
        finish.animatorFinish = finish.gameObject.AddComponent<Animator>();   // "Show" / "Hide"
        finish.canvasGroup = finish.gameObject.AddComponent<CanvasGroup>();
        Transform content = Obj("GO_Content", finish.transform).transform;
        finish.GO_Content = content.gameObject;
        finish.Text_Score = Add<Text>("Text_Score", content);
        finish.Text_BestScore = Add<Text>("Text_BestScore", content);
        finish.Panel_Task = TaskPanel(content, "Panel_Task");

        // Beside GO_Content, not in it: ButtonRevive.Awake must run at load (it hides the button),
        // before SceneGame.Awake hides the finish screen; Show brings it back.
        ButtonRevive revive = Obj("Button_Revive", finish.transform).AddComponent<ButtonRevive>();
        revive.gameObject.AddComponent<Button>();
        revive.GO_Container = Obj("GO_Container", revive.transform);
        finish.Button_Revive = revive;
        finish.Text_ReviveCoins = Add<Text>("Text_ReviveCoins", revive.GO_Container.transform);

        finish.prefabPanelNewItemsInGame = Load("PanelNewItems");
        finish.prefabPanelNotEnoughCoinsInGame = Load("PanelNotEnoughCoins");
        return finish;
    }

    // A popup whose buttons play its Animator's "ScaleOut".
    static GameObject Popup<T>(string name) where T : Component
    {
        GameObject root = EngineLoop.NewPrefab(name);
        root.AddComponent<Animator>();
        root.AddComponent<T>();
        return root;
    }

    // The boosts panel opened in a run (SceneGame.CreatePanelBoosts): the coins and one BoostView
    // for each boost, in a container that slides up.
    static GameObject BoostsInGame()
    {
        GameObject root = EngineLoop.NewPrefab("PanelBoostsInGame");
        PanelBoostsInGame panel = root.AddComponent<PanelBoostsInGame>();
        GameObject container = Obj("Container", root.transform);
        panel.CG_Container = container.AddComponent<CanvasGroup>();
        panel.RT_Container = (RectTransform)container.transform;
        panel.Panel_Coins = Obj("Panel_Coins", container.transform).AddComponent<PanelCoinsInBoosts>();
        foreach (Boosts id in new[] { Boosts.X2, Boosts.BIGWAND, Boosts.SHIELD, Boosts.POWERSHOT })
        {
            BoostView view = Obj("BoostView_" + id, container.transform).AddComponent<BoostView>();
            view.isInGame = true;
            Set(view, "boostID", id);
            view.Image_Glow = Add<Image>("Image_Glow", view.transform);
            view.Image_Glow.gameObject.AddComponent<CanvasGroup>();
            // One dot per minute of the 10 minutes a boost holds (DataBoost caps it at 600 s).
            Transform dots = Obj("Timedots", view.transform).transform;
            Image[] images = new Image[10];
            for (int i = 0; i < images.Length; i++) images[i] = Add<Image>("Dot" + i, dots);
            Set(view, "Images_Timedots", images);
        }
        return root;
    }
}
