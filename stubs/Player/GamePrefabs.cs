// Stands in for the game's prefab assets under Assets/Resources that the game scene loads by path:
// Chars/Game/Prefabs/ItemChar_<id>, Wands/Game/Prefabs/Wand_<id>, Spells/Game/Prefabs/ItemSpell_<id>
// and Locations/Game/Prefabs/Background_<locationID>. Each is built in code, holding only the
// components, named children, lists and collider shapes that the code looks up; the engine fills
// the remaining serialized fields of a registered prefab with blanks (the stand prefabs made
// inside the background's builder are roots of their own, which the fill does not reach, so they
// are wired whole). Art is not drawn: sprites stay empty.
//
// Sizes are world units (the game camera is orthographic, half height 11.04, see GameScene).
// A character stands with its feet on its owner's origin: Point_Bottom is 1.5 below the prefab root
// (its chest, Point_Center). The casting arm pivots at the shoulder; hand, wand place and wand tip
// put the tip 1.5 ahead of the shoulder along the arm, so the shot leaves clear of the body.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class GamePrefabs
{
    // Location id -> its background class (ids as in the data: ManagerEditor.SetData).
    static readonly Dictionary<string, Type> Locations = new Dictionary<string, Type>
    {
        { "Quidditch", typeof(QuidditchBackground) }, { "Evil", typeof(EvilBackground) },
        { "Jungle", typeof(JungleBackground) }, { "Station", typeof(StationBackground) },
        { "Swamp", typeof(SwampBackground) }, { "School", typeof(SchoolBackground) },
        { "Sea", typeof(SeaBackground) }, { "Snow", typeof(SnowBackground) },
        { "YardNight", typeof(YardNightBackground) }, { "Halloween", typeof(HalloweenBackground) },
    };

    public const float SpellPower = 4f;       // bullet speed (ItemBullet: cos/sin(angle) * power)
    public const float BulletRadius = 0.2f;

    // Prefabs that other prefabs or the scene hold as references (not loaded by the code itself)
    // are registered under paths of their own too, so that the engine fills their blanks as it
    // fills every registered prefab; their builders fetch them with Resources.Load.
    const string BulletPath = "Spells/Game/Prefabs/Bullet_";

    public static void Register()
    {
        // Every id, None included: the data gives the dementor the wand "None" (Wand_None).
        foreach (Chars id in Enum.GetValues(typeof(Chars)))
        {
            Chars c = id;
            EngineLoop.RegisterPrefab("Chars/Game/Prefabs/ItemChar_" + c, () => Character(c));
        }
        foreach (Wands id in Enum.GetValues(typeof(Wands)))
        {
            Wands w = id;
            EngineLoop.RegisterPrefab("Wands/Game/Prefabs/Wand_" + w, () => Wand(w));
        }
        foreach (Spells id in Enum.GetValues(typeof(Spells)))
        {
            Spells s = id;
            EngineLoop.RegisterPrefab("Spells/Game/Prefabs/ItemSpell_" + s, () => Spell(s));
            EngineLoop.RegisterPrefab(BulletPath + s, () => Bullet(s));
        }
        foreach (KeyValuePair<string, Type> l in Locations)
        {
            KeyValuePair<string, Type> loc = l;
            EngineLoop.RegisterPrefab("Locations/Game/Prefabs/Background_" + loc.Key, () => Background(loc.Key, loc.Value));
        }
    }

    // ------------------------------------------------------------------ characters, wands, spells

    // Player (ItemPlayer.LoadChar) and enemy (ItemEnemy.LoadChar) use the same prefab. The shoulder
    // sits directly under the root, the layout both look up first (their fallbacks differ: "body"
    // for the player, "Body" for the enemy). Collider_head/Collider_body are direct children, so a
    // bullet finds the Character two levels up (ItemBullet.OnTriggerEnter2D).
    static GameObject Character(Chars id)
    {
        GameObject root = EngineLoop.NewPrefab("ItemChar_" + id);
        root.AddComponent<Animator>();
        Transform t = root.transform;
        Obj("Point_Bottom", t, 0f, -1.5f);
        Obj("Point_Center", t, 0f, 0f);
        Transform arm = Obj("rotate_hand_to_shoot", Obj("shoulder_left", t, 0.25f, 0.1f).transform).transform;
        Obj("PointWand", Obj("hand_left", arm, 0.6f, 0f).transform, 0.1f, 0f);

        BoxCollider2D relay = Add<BoxCollider2D>("Collider", t, 0f, -0.5f);
        relay.size = new Vector2(1f, 2f);
        relay.isTrigger = true;
        relay.gameObject.AddComponent<TriggerProvider>();

        CircleCollider2D head = Add<CircleCollider2D>("Collider_head", t, 0f, 0.9f);
        head.radius = 0.4f;
        head.isTrigger = true;
        head.gameObject.tag = "Head";

        BoxCollider2D body = Add<BoxCollider2D>("Collider_body", t, 0f, -0.5f);   // feet to shoulders
        body.size = new Vector2(1f, 2f);
        body.isTrigger = true;
        body.gameObject.tag = "Body";
        return root;
    }

    // Placed at the hand's PointWand; PointTarget is the tip the shot leaves from.
    static GameObject Wand(Wands id)
    {
        GameObject root = EngineLoop.NewPrefab("Wand_" + id);
        ItemWand wand = root.AddComponent<ItemWand>();
        wand.wandID = id;
        wand.PointTarget = Obj("PointTarget", root.transform, 0.8f, 0f).transform;
        wand.Wand_Dark = Add<SpriteRenderer>("Wand_Dark", root.transform).gameObject;
        wand.Wand_Light = Add<SpriteRenderer>("Wand_Light", root.transform).gameObject;
        return root;
    }

    static GameObject Bullet(Spells id)
    {
        GameObject bullet = EngineLoop.NewPrefab("Bullet_" + id);
        bullet.AddComponent<SpriteRenderer>();
        CircleCollider2D shape = bullet.AddComponent<CircleCollider2D>();
        shape.radius = BulletRadius;
        shape.isTrigger = true;
        bullet.AddComponent<ItemBullet>();   // its five ItemParticle refs are blanks under it
        return bullet;
    }

    static GameObject Spell(Spells id)
    {
        GameObject root = EngineLoop.NewPrefab("ItemSpell_" + id);
        ItemSpell spell = root.AddComponent<ItemSpell>();
        spell.spellID = id;
        spell.prefabBullet = Resources.Load<GameObject>(BulletPath + id);
        spell.power = SpellPower;
        spell.countBullets = 1;
        spell.bulletInterval = 0f;
        return root;
    }

    // ------------------------------------------------------------------ locations

    // The subclass scrolls rows of tiles: every List<ItemBack> it declares (arrayBackground0/1/2)
    // gets three screen-wide tiles side by side. Other lists (clouds, trains, waves) may stay empty.
    static GameObject Background(string id, Type type)
    {
        GameObject root = EngineLoop.NewPrefab("Background_" + id);
        BaseBackground bg = (BaseBackground)root.AddComponent(type);
        foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.FieldType != typeof(List<ItemBack>)) continue;
            Transform row = Obj(f.Name, root.transform).transform;
            List<ItemBack> tiles = new List<ItemBack>();
            for (int i = 0; i < 3; i++)
            {
                ItemBack tile = Add<ItemBack>("Tile" + i, row, i * ManagerParams.SceneWidth, 0f);
                tile.width = ManagerParams.SceneWidth;
                tile.gameObject.AddComponent<SpriteRenderer>();
                tiles.Add(tile);
            }
            f.SetValue(bg, tiles);
        }

        // Quidditch is played on brooms; at sea the player stands in a boat; elsewhere on towers.
        bg.arrayPrefabEnemyStand = new List<GameObject> { id == "Quidditch" ? Broom("EnemyBroom") : Tower("EnemyTower") };
        bg.arrayPrefabPlayerStand = new List<GameObject> { id == "Quidditch" ? Broom("PlayerBroom") : id == "Sea" ? Boat("PlayerBoat") : Tower("PlayerTower") };
        return root;
    }

    // A column from the stand's top down to the ground line (ItemStandTower.Activate sizes it).
    static GameObject Tower(string name)
    {
        GameObject root = EngineLoop.NewPrefab(name);
        ItemStandTower tower = root.AddComponent<ItemStandTower>();
        tower.standType = StandType.Tower;
        tower.Column = Add<SpriteRenderer>("Column", root.transform);
        tower.Bottom = Obj("Bottom", root.transform).transform;
        return root;
    }

    // A hovering broom: the rider stands on GO_Broom, which bobs (ItemStandBroom.SetXValue).
    static GameObject Broom(string name)
    {
        GameObject root = EngineLoop.NewPrefab(name);
        ItemStandBroom broom = root.AddComponent<ItemStandBroom>();
        broom.standType = StandType.Broom;
        broom.amplitude = 0.1f;
        broom.amplitudeSpeed = 3f;
        broom.GO_Broom = Add<SpriteRenderer>("GO_Broom", root.transform).gameObject;
        return root;
    }

    // A boat on the water: SceneGame.LoadNewPlayer lifts a WATER stand's rider by 0.3.
    static GameObject Boat(string name)
    {
        GameObject root = EngineLoop.NewPrefab(name);
        ItemStand boat = root.AddComponent<ItemStand>();
        boat.standType = StandType.WATER;
        boat.GO_Broom = Add<SpriteRenderer>("GO_Broom", root.transform).gameObject;
        return root;
    }

    // ------------------------------------------------------------------ building helpers

    // A new object under parent (none: a scene root) at local (x, y).
    internal static GameObject Obj(string name, Transform parent, float x = 0f, float y = 0f)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    internal static T Add<T>(string name, Transform parent, float x = 0f, float y = 0f) where T : Component
    {
        return Obj(name, parent, x, y).AddComponent<T>();
    }

    // Sets a [SerializeField] private field, as the scene file would.
    internal static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(target, value);
    }
}
