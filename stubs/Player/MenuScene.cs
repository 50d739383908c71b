// Stands in for the Unity scene file "MainMenu" and the menu's prefab files: PanelsManager with its
// panels (quiz, locations, heroes, wands, spells, boosts, bank, chests), the splash, the tab bar, the
// header, the menu doors, settings and the menu popups; the scroll item prefabs; and the prefabs
// the menu loads by Resources path (Canvas_Rewards, Wands/Shop/Prefabs/Wand_<id>,
// Spells/Shop/Prefabs/spell_core_<id>). Built in code by Player.Run through MenuScene.Register().
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static SceneWiring;

public static class MenuScene
{
    // The canvas is a Screen Space - Camera canvas 1920 units high seen by a camera of
    // orthographic size 5: one canvas unit is 10/1920 world units.
    const float CanvasScale = 10f / 1920f;
    const float CanvasWidth = 1080f;

    public static void Register()
    {
        EngineLoop.RegisterScene("MainMenu", Build);
        EngineLoop.RegisterPrefab("Canvas_Rewards", BuildCanvasRewards);
        foreach (Wands wand in Enum.GetValues(typeof(Wands)))
        {
            if (wand != Wands.None) EngineLoop.RegisterPrefab("Wands/Shop/Prefabs/Wand_" + wand, () => BuildShopWand(wand));
        }
        foreach (Spells spell in Enum.GetValues(typeof(Spells)))
        {
            if (spell != Spells.None) EngineLoop.RegisterPrefab("Spells/Shop/Prefabs/spell_core_" + spell, () => EngineLoop.NewPrefab("spell_core_" + spell));
        }
    }

    static void Build()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        new GameObject("EventSystem").AddComponent<EventSystem>();
        // The menu ticks the boost clocks; in the game PanelBoosts does, while it is shown.
        new GameObject("ManagerBoosts").AddComponent<ManagerBoosts>();

        GameObject canvas = new GameObject("Canvas");
        canvas.transform.localScale = Vector3.one * CanvasScale;
        Sized(canvas, CanvasWidth, 1920f);
        Canvas menuCanvas = canvas.AddComponent<Canvas>();
        canvas.AddComponent<CanvasLayer>().canvas = menuCanvas;

        PanelsManager manager = Add<PanelsManager>(canvas, "PanelsManager");

        // The panels PanelsManager.SetScene switches between; all hidden until then.
        PanelQuiz quiz = BuildQuiz(canvas);
        PanelLocations locations = BuildLocations(canvas);
        PanelChars chars = BuildChars(canvas);
        PanelWands wands = BuildWands(canvas);
        PanelSpells spells = BuildSpells(canvas);
        PanelBoostsMenu boosts = BuildBoosts(canvas);
        PanelShop shop = BuildShop(canvas);
        PanelChests chests = BuildChests(canvas);
        manager.arrayScenes = new List<SceneBase> { quiz, locations, chars, wands, spells, boosts, shop, chests };
        manager.currentScene = quiz; // hidden like the others; SetScene hides it before switching

        Set(manager, "GO_ItemBackShadow", Child(canvas, "GO_ItemBackShadow", false));
        Set(manager, "panelUpper", BuildUpper(canvas));
        GameObject tabs = BuildTabs(canvas, chars.gameObject);
        Set(manager, "panelTabs", tabs);

        // The weekend offer button with its badge, and the suggest-idea button.
        GameObject specialOffer = Child(canvas, "GO_SpecialOffer", false);
        Add<NotificationItem>(specialOffer, "NotificationItem");
        Set(manager, "GO_SpecialOffer", specialOffer);
        Set(manager, "GO_SuggestIdea", Child(canvas, "GO_SuggestIdea"));
        Add<ButtonOther>(canvas, "ButtonOther").fadeSpeed = 0.5f;

        BuildSettings(canvas);

        // Hidden until PanelsManager.Trigger_ButtonClick_SuggestIdea opens it; it closes itself
        // once a message is sent.
        PanelSuggestIdea suggest = Add<PanelSuggestIdea>(canvas, "PanelSuggestIdea", false);
        suggest.Text_Message = Add<Text>(suggest.gameObject, "Text_Message");
        Set(manager, "panelSuggestIdea", suggest);

        BuildDoorMenu(canvas);

        // The splash, shown by PanelsManager.Start on the first menu load; its animation ends
        // with AnimationEvent_OnSplashEnded.
        GameObject splash = Child(canvas, "Splash", false);
        splash.AddComponent<Animator>();
        splash.AddComponent<AnimationEventHelper>();
        Set(manager, "panelSplash", splash);

        // Popups, hidden until the code opens them.
        PopUpNewGame newGame = Add<PopUpNewGame>(canvas, "PopUpNewGame", false);
        newGame.urlToGo = "https://www.studio.example/games/magic-heroes-3";
        Set(manager, "popUpNewGame", newGame);

        chars.PopUp_Rate = Add<PopUpRate>(canvas, "PopUpRate", false); // opened by the heroes' Rate button

        PanelSpecialOffer offer = LoaderScene.Popup<PanelSpecialOffer>(canvas, "PanelSpecialOffer");
        Set(offer, "animatorSpecialOffer", offer.GetComponent<Animator>());
        Set(manager, "panelSpecialOffer", offer);

        Set(manager, "panelPermanentBoost", LoaderScene.Popup<PanelPermanentBoost>(canvas, "PanelPermanentBoost"));
    }

    // ------------------------------------------------------------------ panels

    static T Panel<T>(GameObject canvas, string name, AppScene id) where T : SceneBase
    {
        T panel = Add<T>(canvas, name, false);
        panel.sceneID = id;
        return panel;
    }

    // The buy/play buttons of a shop panel, inside the CanvasGroup the panel fades.
    static CanvasGroup BuyButtons(SceneBase panel, params string[] buttons)
    {
        CanvasGroup group = Add<CanvasGroup>(panel.gameObject, "GO_BuyButtons");
        foreach (string name in buttons) Set(panel, name, Labelled(group.gameObject, name));
        Set(panel, "GO_BuyButtons", group);
        return group;
    }

    // The lock over a closed item, with its two backgrounds; it fades out on purchase.
    static void Lock(Component owner, string lockField, string passiveField, string activeField)
    {
        GameObject goLock = Child(owner.gameObject, lockField);
        goLock.AddComponent<Animator>();
        Set(owner, lockField, goLock);
        Set(owner, passiveField, Child(goLock, passiveField));
        Set(owner, activeField, Child(goLock, activeField));
    }

    static PanelQuiz BuildQuiz(GameObject canvas)
    {
        PanelQuiz quiz = Panel<PanelQuiz>(canvas, "PanelQuiz", AppScene.QUIZ);
        GameObject go = quiz.gameObject;

        GameObject intro = Child(go, "GO_Intro");
        Set(quiz, "GO_Intro", intro);
        Set(quiz, "Text_Welcome", Add<Text>(intro, "Text_Welcome"));
        Set(quiz, "Text_ButtonStart1", Add<Text>(Child(intro, "Button_StartQuiz"), "Text"));

        // Active from the start (the intro covers it): the answer captions are found with
        // GetComponentInChildren<Text>(), which skips inactive objects.
        GameObject questions = Child(go, "GO_Quiz");
        questions.AddComponent<Animator>();
        Set(quiz, "GO_Quiz", questions);
        Set(quiz, "Animator_QuizContent", Add<Animator>(questions, "QuizContent"));
        Set(quiz, "Text_Question", Add<Text>(questions, "Text_Question"));
        Button[] answers = new Button[4];
        for (int i = 0; i < answers.Length; i++)
        {
            answers[i] = Add<Button>(questions, "Button_Answer" + i);
            Add<Text>(answers[i].gameObject, "Text");
        }
        Set(quiz, "answerButtons", answers);

        // The outro's animation raises AnimationEvent_OnQuizSchoolAppeared and
        // AnimationEvent_OnQuizCharAppeared.
        GameObject outro = Child(go, "GO_Outro", false);
        outro.AddComponent<Animator>();
        outro.AddComponent<AnimationEventHelper>();
        Set(quiz, "GO_Outro", outro);
        Set(quiz, "Image_CharSchool", Add<Image>(outro, "Image_CharSchool"));
        Set(quiz, "Text_SchoolText", Add<Text>(outro, "Text_SchoolText"));
        Set(quiz, "Text_StartingCharacter", Add<Text>(outro, "Text_StartingCharacter"));
        Set(quiz, "GO_CharSpawnPoint", Child(outro, "GO_CharSpawnPoint"));
        Set(quiz, "GO_CharParticlesSpawnPoint", Child(outro, "GO_CharParticlesSpawnPoint"));
        Set(quiz, "GO_CharParticles", Child(outro, "GO_CharParticles", false));
        Set(quiz, "Text_ButtonStart2", Add<Text>(Child(outro, "Button_StartGame"), "Text"));
        return quiz;
    }

    static PanelLocations BuildLocations(GameObject canvas)
    {
        PanelLocations panel = Panel<PanelLocations>(canvas, "PanelLocations", AppScene.LOCATIONS);
        BuyButtons(panel, "GO_Play", "GO_Defend", "GO_BuyWithCoins", "GO_BuyWithCrystals", "GO_BuyWithCrystalsOnly");

        ScrollRect scroll = Scroll(panel.gameObject, "ScrollLocations", 900f);
        // As in the scene file the content hangs in a Viewport and is anchored at the view's left
        // edge: the code places item i at i * step + half the view width from there.
        GameObject viewport = Child(scroll.gameObject, "Viewport");
        viewport.transform.localPosition = new Vector3(-CanvasWidth / 2f, 0f, 0f);
        scroll.content.SetParent(viewport.transform, false);
        ScrollLocations locations = scroll.gameObject.AddComponent<ScrollLocations>();
        Set(locations, "_prefabItem", Prefab("ScrollItemLocation", BuildItemLocation).transform);
        // Its EventTrigger: a finger's drag begins and ends the carousel's drag.
        EventTrigger trigger = scroll.gameObject.AddComponent<EventTrigger>();
        EventTrigger.Entry begin = new EventTrigger.Entry { eventID = EventTriggerType.BeginDrag };
        begin.callback.AddListener(e => locations.BeginDrag());
        EventTrigger.Entry end = new EventTrigger.Entry { eventID = EventTriggerType.EndDrag };
        end.callback.AddListener(e => locations.EngDrag());
        trigger.triggers.AddRange(new[] { begin, end });
        Set(panel, "_scrollLocations", locations);
        return panel;
    }

    static PanelChars BuildChars(GameObject canvas)
    {
        PanelChars panel = Panel<PanelChars>(canvas, "PanelChars", AppScene.HEROES);
        BuyButtons(panel, "GO_Play", "Button_RateGame", "GO_BuyWithCoins", "GO_BuyWithCrystals", "GO_BuyWithCrystalsOnly");
        Lock(panel, "GO_Lock", "GO_LockBackPassive", "GO_LockBackActive");

        ScrollRect scroll = Scroll(panel.gameObject, "ScrollChars", 400f);
        ScrollChars items = scroll.gameObject.AddComponent<ScrollChars>();
        Set(items, "_prefabItem", Prefab("ScrollItemChar", () => BuildItem<ScrollItemChar>("ScrollItemChar")).transform);
        Set(items, "_scrollPager", Pager(scroll.gameObject, 0));
        return panel;
    }

    static PanelWands BuildWands(GameObject canvas)
    {
        PanelWands panel = Panel<PanelWands>(canvas, "PanelWands", AppScene.WANDS);
        BuyButtons(panel, "GO_Play", "GO_BuyWithCoins", "GO_BuyWithCrystals", "GO_BuyWithCrystalsOnly");
        Lock(panel, "GO_Lock", "GO_LockBackPassive", "GO_LockBackActive");
        Set(panel, "prefabWandTipParticles", Prefab("WandTipParticles", () =>
        {
            GameObject particles = EngineLoop.NewPrefab("WandTipParticles");
            particles.AddComponent<ParticleSystem>();
            return particles;
        }));

        ScrollRect scroll = Scroll(panel.gameObject, "ScrollWands", 400f);
        ScrollItems items = scroll.gameObject.AddComponent<ScrollItems>();
        Set(items, "_itemType", 1); // Wand
        Set(items, "_prefabItem", Prefab("ScrollItemWand", () => BuildItem<ScrollItemWand>("ScrollItemWand")).transform);
        Set(items, "_scrollPager", Pager(scroll.gameObject, 1));
        return panel;
    }

    static PanelSpells BuildSpells(GameObject canvas)
    {
        PanelSpells panel = Panel<PanelSpells>(canvas, "PanelSpells", AppScene.SPELLS);
        BuyButtons(panel, "GO_Play", "GO_BuyWithCoins", "GO_BuyWithCrystals", "GO_BuyWithCrystalsOnly");
        Lock(panel, "GO_Lock", "GO_LockBackPassive", "GO_LockBackActive");

        ScrollRect scroll = Scroll(panel.gameObject, "ScrollSpells", 400f);
        ScrollItems items = scroll.gameObject.AddComponent<ScrollItems>();
        Set(items, "_itemType", 2); // Spell
        Set(items, "_prefabItem", Prefab("ScrollItemSpell", () => BuildItem<ScrollItemSpell>("ScrollItemSpell")).transform);
        Set(items, "_scrollPager", Pager(scroll.gameObject, 2));
        return panel;
    }

    static PanelBoostsMenu BuildBoosts(GameObject canvas)
    {
        PanelBoostsMenu panel = Panel<PanelBoostsMenu>(canvas, "PanelBoostsMenu", AppScene.BOOSTS);
        foreach (Boosts id in Enum.GetValues(typeof(Boosts)))
        {
            BoostView view = Add<BoostView>(panel.gameObject, "BoostView_" + id);
            Set(view, "boostID", id);
            view.Image_Glow = Add<Image>(view.gameObject, "Image_Glow");
            view.Image_Glow.gameObject.AddComponent<CanvasGroup>();
            // One dot per minute, up to the 10 minutes a boost holds.
            GameObject dots = Child(view.gameObject, "Timedots");
            Image[] images = new Image[10];
            for (int i = 0; i < images.Length; i++) images[i] = Add<Image>(dots, "Dot" + i);
            Set(view, "Images_Timedots", images);
        }
        return panel;
    }

    static PanelShop BuildShop(GameObject canvas)
    {
        PanelShop panel = Panel<PanelShop>(canvas, "PanelShop", AppScene.BANK);
        GameObject gems = Child(panel.gameObject, "Gems");
        foreach (InAppProduct id in new[] { InAppProduct.ITEM_GEMS1, InAppProduct.ITEM_GEMS2, InAppProduct.ITEM_GEMS3,
                                            InAppProduct.ITEM_GEMS4, InAppProduct.ITEM_GEMS5, InAppProduct.ITEM_GEMS6 })
            Set(Add<ShopItemInAppProduct>(gems, "ShopItem_" + id), "inAppProduct", id);
        GameObject coins = Child(panel.gameObject, "Coins");
        foreach (ShopCoins id in Enum.GetValues(typeof(ShopCoins)))
            Add<ShopItemCoins>(coins, "ShopItemCoins_" + id).coinsID = id;
        return panel;
    }

    // The chests on sale; the picked chest's reward cards go under its blank _content.
    static PanelChests BuildChests(GameObject canvas)
    {
        PanelChests panel = Panel<PanelChests>(canvas, "PanelChests", AppScene.CHESTS);
        Set(panel, "_prefabCard", Prefab("ChestRewardCard", () =>
        {
            GameObject card = EngineLoop.NewPrefab("ChestRewardCard");
            ChestRewardCard item = card.AddComponent<ChestRewardCard>();
            foreach (string name in new[] { "Image_Background", "Image_Icon" }) Set(item, name, Add<Image>(card, name));
            foreach (string name in new[] { "Text_Name", "Text_Value" }) Set(item, name, Add<Text>(card, name));
            return card;
        }).GetComponent<ChestRewardCard>());
        return panel;
    }

    // ------------------------------------------------------------------ header, tabs, doors, settings

    static GameObject BuildUpper(GameObject canvas)
    {
        PanelUpper upper = Add<PanelUpper>(canvas, "PanelUpper", false);
        Set(upper, "Text_PlayerLevel", Add<Text>(upper.gameObject, "Text_PlayerLevel"));
        // The balances flash with an "Alert" animation when a purchase lacks them.
        Text coins = Add<Text>(upper.gameObject, "Text_CoinsValue");
        coins.gameObject.AddComponent<Animator>();
        Set(upper, "Text_CoinsValue", coins);
        Text crystals = Add<Text>(upper.gameObject, "Text_CrystalsValue");
        crystals.gameObject.AddComponent<Animator>();
        Set(upper, "Text_CrystalsValue", crystals);
        return upper.gameObject;
    }

    static GameObject BuildTabs(GameObject canvas, GameObject panelChars)
    {
        PanelTab tabs = Add<PanelTab>(canvas, "PanelTab", false);
        Set(tabs, "_startTab", AppScene.HEROES);
        Set(tabs, "_panelChars", panelChars);
        List<ButtonTab> buttons = new List<ButtonTab>();
        foreach (AppScene id in new[] { AppScene.BOOSTS, AppScene.HEROES, AppScene.LOCATIONS, AppScene.BANK, AppScene.CHESTS })
        {
            ButtonTab button = Add<ButtonTab>(tabs.gameObject, "ButtonTab_" + id);
            button.sceneID = id;
            buttons.Add(button);
        }
        Set(tabs, "_arrayButtonTabs", buttons.ToArray());

        GameObject notEnough = Labelled(tabs.gameObject, "GO_NotEnoughCurrency", false);
        Set(tabs, "GO_NotEnoughCurrency", notEnough);
        Set(tabs, "_animatorNotEnoughCurrency", notEnough.AddComponent<Animator>());
        return tabs.gameObject;
    }

    static void BuildDoorMenu(GameObject canvas)
    {
        GameObject go = Child(canvas, "PanelDoorMenu");
        PanelDoorMenu doors = go.AddComponent<PanelDoorMenu>();
        doors.canvas = go.AddComponent<Canvas>();
        doors.GO_Doors = Child(go, "GO_Doors");
        doors.Door_Left = (RectTransform)Child(doors.GO_Doors, "Door_Left").transform;
        doors.Door_Right = (RectTransform)Child(doors.GO_Doors, "Door_Right").transform;
    }

    static void BuildSettings(GameObject canvas)
    {
        PanelSettings settings = Add<PanelSettings>(canvas, "PanelSettings");
        foreach (string name in new[] { "Slider_BackgroundMusic", "Slider_SoundFX" })
        {
            Slider slider = Add<Slider>(settings.gameObject, name);
            SliderSettings label = slider.gameObject.AddComponent<SliderSettings>();
            Set(label, "Text_Handle", Add<Text>(slider.gameObject, "Text_Handle"));
            Set(settings, name, slider);
            // As the scene file joins them: the slider's onValueChanged calls its PanelSettings trigger.
            slider.onValueChanged.AddListener(name == "Slider_SoundFX" ? (UnityEngine.Events.UnityAction<float>)settings.Trigger_ButtonClick_ToggleSoundFX : settings.Trigger_ButtonClick_ToggleBackgroundMusic);
        }
    }

    // ------------------------------------------------------------------ scrolls and their prefabs

    // A horizontal scroll view the width of the screen, with its Content.
    static ScrollRect Scroll(GameObject parent, string name, float height)
    {
        GameObject go = Sized(Child(parent, name), CanvasWidth, height);
        ScrollRect scroll = go.AddComponent<ScrollRect>();
        scroll.content = (RectTransform)Child(go, "Content").transform;
        return scroll;
    }

    // The page dots under a scroll; itemType as ScrollPager's own enum (0 Char, 1 Wand, 2 Spell).
    static ScrollPager Pager(GameObject scroll, int itemType)
    {
        GameObject go = Child(scroll, "ScrollPager");
        go.AddComponent<HorizontalLayoutGroup>().spacing = 10f;
        ScrollPager pager = go.AddComponent<ScrollPager>();
        Set(pager, "_itemType", itemType);
        Set(pager, "_prefabDot", Prefab("ScrollPagerDot", () =>
        {
            GameObject dot = Sized(EngineLoop.NewPrefab("Dot"), 20f, 20f);
            Add<Image>(dot, "Foreground");
            return dot;
        }));
        return pager;
    }

    // A card of the heroes/wands/spells scrolls; the card picks its item by its sibling index and
    // plays "BlackLocked" when a locked card is tapped.
    static GameObject BuildItem<T>(string name) where T : Component
    {
        GameObject item = Sized(EngineLoop.NewPrefab(name), 300f, 400f);
        item.AddComponent<Animator>();
        item.AddComponent<T>();
        return item;
    }

    static GameObject BuildItemLocation()
    {
        GameObject item = Sized(EngineLoop.NewPrefab("ScrollItemLocation"), 800f, 900f);
        ScrollItemLocation location = item.AddComponent<ScrollItemLocation>();
        item.AddComponent<CanvasGroup>();
        GameObject icon = Child(item, "GO_LocationIcon");
        icon.AddComponent<Floating>();
        Set(location, "GO_LocationIcon", icon);
        GameObject task = Child(item, "GO_Task");
        task.AddComponent<Floating>();
        task.AddComponent<Animator>();
        Set(location, "GO_Task", task);
        GameObject goLock = Child(item, "GO_Lock");
        goLock.AddComponent<Animator>();
        Set(location, "GO_Lock", goLock);
        return item;
    }

    // ------------------------------------------------------------------ prefabs loaded by path

    // The free-rewards panel: its own canvas, the rows' Content, the row prefab and the icons.
    static GameObject BuildCanvasRewards()
    {
        GameObject root = EngineLoop.NewPrefab("Canvas_Rewards");
        root.AddComponent<Canvas>();
        PanelRewards panel = root.AddComponent<PanelRewards>();
        panel.Content = Child(root, "Content").transform;
        panel.prefabRow = Prefab("RowReward", () =>
        {
            GameObject row = EngineLoop.NewPrefab("RowReward");
            row.AddComponent<RowReward>().button = row.AddComponent<Button>();
            return row;
        });
        panel.arrayIcons = new List<Sprite>();
        foreach (RewardIcons id in Enum.GetValues(typeof(RewardIcons))) panel.arrayIcons.Add(Sprite(id.ToString()));
        return root;
    }

    // A wand as shown in the shop: a sprite, and Point_Target at its tip for the particles.
    static GameObject BuildShopWand(Wands id)
    {
        GameObject wand = EngineLoop.NewPrefab("Wand_" + id);
        wand.AddComponent<SpriteRenderer>().sprite = Sprite("Weapon_" + id);
        Child(wand, "Point_Target");
        return wand;
    }
}
