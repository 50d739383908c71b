// Stands in for the Unity scene file "Loader" (the first scene of the build): the main camera,
// MainLoader with its percent text, and the persistent root whose Manager keeps it across scene
// loads (DontDestroyOnLoad), carrying the managers and popups that the menu and the game reach
// through Instance. Built in code by Player.Run through LoaderScene.Register().
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.SimpleAndroidNotifications;
using static SceneWiring;

public static class LoaderScene
{
    // The location ids of the game data (ManagerEditor.SetData), for the location icons.
    static readonly string[] LocationIDs =
        { "Quidditch", "Evil", "Jungle", "Station", "Swamp", "School", "Sea", "Snow", "YardNight", "Halloween" };

    public static void Register()
    {
        EngineLoop.RegisterScene("Loader", Build);
    }

    static void Build()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().orthographicSize = GameScene.CameraSize;

        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        MainLoader loader = Add<MainLoader>(canvas, "MainLoader");
        loader.Text_Percent = Add<Text>(loader.gameObject, "Text_Percent");

        BuildPersistentRoot();
    }

    // The root that outlives scene loads: Manager calls DontDestroyOnLoad on its own GameObject.
    static void BuildPersistentRoot()
    {
        GameObject root = new GameObject("Manager");
        root.AddComponent<Manager>();

        // Managers in Awake order: ManagerGame loads the game data that the others read.
        Add<ManagerGame>(root, "ManagerGame");
        Add<ManagerApp>(root, "ManagerApp");
        Add<ManagerParams>(root, "ManagerParams");
        Add<ManagerTime>(root, "ManagerTime");
        BuildResources(Add<ManagerResources>(root, "ManagerResources"));
        Add<ManagerSounds>(root, "ManagerSounds");
        Add<ManagerAds>(root, "ManagerAds");
        Add<ManagerPurchase>(root, "ManagerPurchase");
        Add<ManagerServer>(root, "ManagerServer");
        WireSocial(Add<ManagerSocial>(root, "ManagerSocial"));
        Add<ManagerAnalytics>(root, "ManagerAnalytics");
        BuildMessage(Add<ManagerMessage>(root, "ManagerMessage"));
        Add<ManagerPopUps>(root, "ManagerPopUps");
        Add<ManagerPlugin>(root, "ManagerPlugin");
        Add<ManagerNotification>(root, "ManagerNotification");

        BuildCanvasPanels(root);
        BuildButtonAds(root);
        BuildDoorGlobal(root);
    }

    // The store id and page addresses the scene file sets on ManagerSocial (not known here: the
    // app id the in-app ids use and placeholder pages on the studio's .example hosts).
    static void WireSocial(ManagerSocial social)
    {
        social.AndroidAppID = "com.prilaria.elfinsmh2";
        social.URLYoutube = "https://www.youtube.example/prilaria";
        social.URLFacebookGroup = "https://www.facebook.example/groups/prilaria";
        social.URLFacebookPage = "https://www.facebook.example/prilaria";
        social.URLFollowOnTwitter = "https://twitter.example/prilaria";
    }

    // The art ManagerResources hands out by name (blank placeholders named as its lookups expect).
    static void BuildResources(ManagerResources resources)
    {
        List<GameObject> icons = new List<GameObject>();
        foreach (string id in LocationIDs) icons.Add(LocationIcon(id));
        resources.arrayLocationIcons = icons.ToArray();

        List<Sprite> chars = new List<Sprite>();
        foreach (Chars id in Enum.GetValues(typeof(Chars)))
            if (id != Chars.None) chars.Add(Sprite("shop_" + id));
        resources.arrayCharSprites = chars.ToArray();

        List<Sprite> chests = new List<Sprite>();
        for (int i = 1; i <= 9; i++)
        {
            chests.Add(Sprite("chest_" + i));
            chests.Add(Sprite("chest_" + i + "_opened"));
        }
        resources.arrayChestSprites = chests.ToArray();

        List<Sprite> locations = new List<Sprite>();
        foreach (string id in LocationIDs) locations.Add(Sprite("Location_" + id));
        resources.arrayLocationSprites = locations.ToArray();

        List<Sprite> wands = new List<Sprite>();
        foreach (Wands id in Enum.GetValues(typeof(Wands)))
            if (id != Wands.None) wands.Add(Sprite("Weapon_" + id));
        resources.arrayWandSprites = wands.ToArray();

        List<Sprite> spells = new List<Sprite>();
        foreach (Spells id in Enum.GetValues(typeof(Spells)))
            if (id != Spells.None) spells.Add(Sprite("Spell_" + id));
        resources.arraySpellSprites = spells.ToArray();

        List<Sprite> banners = new List<Sprite>();
        foreach (Chests id in Enum.GetValues(typeof(Chests)))
            if (id != Chests.NONE) banners.Add(Sprite("Banner_" + id));
        resources.arrayBannersSprites = banners.ToArray();

        List<Sprite> other = new List<Sprite>();
        for (int i = 1; i <= 4; i++) other.Add(Sprite("Logo_SCHOOL_" + i));
        foreach (string id in new[] { "Gold1", "Gold2", "Gold3", "Crystal1", "Crystal2", "Crystal3" })
            other.Add(Sprite("shop_" + id));
        foreach (Boosts id in Enum.GetValues(typeof(Boosts)))
        {
            other.Add(Sprite("shop_boost_" + id));                              // chest cards
            other.Add(Sprite("shop_boost_" + id.ToString().ToLowerInvariant())); // permanent boost panel
        }
        foreach (string name in new[]
        {
            "shop_itemchar_backopened", "shop_itemchar_backlocked",
            "shop_itemchar_levelbackyellow", "shop_itemchar_levelbackred",
            "shop_itemchar_tagbackselected", "shop_itemchar_tagbacklocked",
            "shop_itemwand_backopened", "shop_itemcoins_backopened",
            "shop_chest_card_coins", "shop_chest_card_crystal", "shop_chest_card_boost",
            "shop_chest_card_item", "shop_chest_card_spell",
            "shop_chest_randchar", "shop_chest_randwand", "shop_chest_randspell", "shop_chest_randchest",
        })
            other.Add(Sprite(name));
        resources.arrayOtherSprites = other.ToArray();
    }

    // Icon_<id>: the location picture (child "icon" with a SpriteRenderer) and its ParticlePack.
    static GameObject LocationIcon(string id)
    {
        GameObject icon = EngineLoop.NewPrefab("Icon_" + id);
        ParticlePack pack = icon.AddComponent<ParticlePack>();
        pack.arrayParticlesFront = new List<ParticleSystem> { Add<ParticleSystem>(icon, "particles_front") };
        pack.arrayParticlesBack = new List<ParticleSystem> { Add<ParticleSystem>(icon, "particles_back") };
        Add<SpriteRenderer>(icon, "icon").sprite = Sprite("Location_" + id);
        return icon;
    }

    // The on-screen log: its panel and buttons exist but messaging stays off.
    static void BuildMessage(ManagerMessage message)
    {
        GameObject go = message.gameObject;
        message.Panel_Message = Child(go, "Panel_Message", false);
        message.GO_ContainerRow = Child(message.Panel_Message, "GO_ContainerRow").transform;
        message.Button_Show = Add<Button>(go, "Button_Show", false);
        message.Button_Hide = Add<Button>(go, "Button_Hide", false);
    }

    // The popups both scenes open, all hidden until their Open/Show/Activate.
    static void BuildCanvasPanels(GameObject root)
    {
        GameObject host = Child(root, "CanvasPanels");
        host.AddComponent<Canvas>();
        CanvasPanels panels = host.AddComponent<CanvasPanels>();

        PanelInAppPurchaseStatus status = Add<PanelInAppPurchaseStatus>(host, "Panel_InAppPurchaseStatus", false);
        status.Text_Status = Add<Text>(status.gameObject, "Text_Status");
        panels.Panel_InAppPurchaseStatus = status;

        panels.Panel_BuyMissingCoins = Popup<PanelBuyMissingCoins>(host, "Panel_BuyMissingCoins");

        panels.Panel_OpenChest = BuildOpenChest(host);
        panels.Panel_PermanentBoost = Popup<PanelPermanentBoost>(host, "Panel_PermanentBoost");
        panels.Panel_NotEnoughCoinsForBoost = Popup<PanelNotEnoughCoinsForBoost>(host, "Panel_NotEnoughCoinsForBoost");
    }

    // A hidden popup that closes by its "ScaleOut" animation; the clip's end event
    // (AnimationEvent_Deactivate) is sent with the Player's `call`.
    internal static T Popup<T>(GameObject parent, string name) where T : Component
    {
        T popup = Add<T>(parent, name, false);
        popup.gameObject.AddComponent<Animator>();
        popup.gameObject.AddComponent<AnimationEventHelper>();
        return popup;
    }

    static PanelOpenChestReal BuildOpenChest(GameObject host)
    {
        PanelOpenChestReal panel = Add<PanelOpenChestReal>(host, "Panel_OpenChest", false);
        GameObject go = panel.gameObject;
        panel.canvasGroup = go.AddComponent<CanvasGroup>();
        panel.GO_Container = Child(go, "GO_Container");

        GameObject cards = Child(panel.GO_Container, "GO_ChestCards", false);
        Set(panel, "GO_ChestCards", cards);
        panel.arrayItemCard = new List<ItemCard>();
        for (int i = 0; i < 3; i++)
        {
            ItemCard card = Add<ItemCard>(cards, "ItemCard" + i);
            Set(card, "GO_Price", Child(card.gameObject, "GO_Price", false));
            Set(card, "_animator", card.gameObject.AddComponent<Animator>());
            panel.arrayItemCard.Add(card);
        }

        panel.Chests_Count = Add<ChestsCount>(panel.GO_Container, "Chests_Count", false);
        return panel;
    }

    // The free-chest button, hidden until a panel activates it.
    static void BuildButtonAds(GameObject root)
    {
        GameObject go = Child(root, "ButtonAds");
        go.AddComponent<Canvas>();
        ButtonAds button = go.AddComponent<ButtonAds>();
        button.canvasGroup = go.AddComponent<CanvasGroup>();
        GameObject content = Child(go, "GO_Content");
        button.GO_Content = (RectTransform)content.transform;
        button.Text_Time = Add<Text>(content, "Text_Time");
        button.GO_Ready = Child(content, "GO_Ready");
        button.GO_Video = Child(content, "GO_Video");
    }

    // The doors over the switch between the menu and the game.
    static void BuildDoorGlobal(GameObject root)
    {
        GameObject go = Child(root, "PanelDoorGlobal");
        go.AddComponent<Canvas>();
        PanelDoorGlobal doors = go.AddComponent<PanelDoorGlobal>();
        doors.GO_Doors = Child(go, "GO_Doors");
        doors.Door_Left = (RectTransform)Child(doors.GO_Doors, "Door_Left").transform;
        doors.Door_Right = (RectTransform)Child(doors.GO_Doors, "Door_Right").transform;
    }
}
