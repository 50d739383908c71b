/*
 * Finds sprites and prefabs by name. The instance methods search arrays filled in the Inspector,
 * most after adding a prefix to the requested id or to an enum value's ToString. The static
 * methods load assets from Resources folders. Awake registers only the first instance as the
 * shared one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class ManagerResources : MonoBehaviour
{
	public GameObject[] arrayLocationIcons;
	public Sprite[] arrayCharSprites;
	public Sprite[] arrayChestSprites;
	public Sprite[] arrayLocationSprites;
	public Sprite[] arrayWandSprites;
	public Sprite[] arraySpellSprites;
	public Sprite[] arrayBannersSprites;
	public Sprite[] arrayOtherSprites;

	private static ManagerResources _instance = null;
    public static ManagerResources Instance { get { return _instance; } }

    void Awake()
    {
        // A later instance is left in place but never becomes Instance.
        if(_instance == null)
		{
			_instance = this;
			return;
		}
    }

    public GameObject GetLocation(string locationID)
    {
        // Passing id 12 searches for an object named Icon_12. The first match wins, and null means
        // there was none.
        string name = "Icon_" + locationID;
        foreach (var item in arrayLocationIcons)
        {
            if(item.name == name)
            {
                return item;
            }
        }
        return null;
    }

    public Sprite GetSprite_Banner(Chests chestID)
    {
        string name = "Banner_" + chestID;
        foreach (var item in arrayBannersSprites)
        {
            if(item.name == name)
            {
                return item;
            }
        }
        return null;
    }

    public Sprite GetSprite_Spell(Spells spellID)
    {
        string name = "Spell_" + spellID;
        foreach (var item in arraySpellSprites)
        {
            if(item.name == name)
            {
                return item;
            }
        }
        return null;
    }

    public Sprite GetSprite_Wand(Wands wandID)
    {
        // Wand sprites use the Weapon_ prefix, so a Wands value named N needs a sprite named
        // Weapon_N.
        string name = "Weapon_" + wandID;
        foreach (var item in arrayWandSprites)
        {
            if(item.name == name)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// The name is matched exactly as given, with no prefix, and GetSprite_Chest does the same.
    /// </summary>
    public Sprite GetSprite_Other(string other)
    {
        foreach (var item in arrayOtherSprites)
        {
            if(item.name == other)
            {
                return item;
            }
        }
        return null;
    }

	public Sprite GetSprite_Location(string location)
	{
		location = "Location_" + location;
		foreach (var item in arrayLocationSprites)
		{
			if(item.name == location)
			{
				return item;
			}
		}
		return null;
	}

	public Sprite GetSprite_Chest(string chest)
	{
		foreach (var item in arrayChestSprites)
		{
			if(item.name == chest)
			{
				return item;
			}
		}
		return null;
	}

	public Sprite GetSprite_Char(Chars charID)
	{
		// Character sprites are found under the lower-case shop_ prefix.
		string name = "shop_" + charID;
		foreach (var item in arrayCharSprites)
		{
			if(item.name == name)
			{
				return item;
			}
		}
		return null;
	}

	public static GameObject GetPrefabByName(string path, string name)
	{
		// Resources.Load takes a path relative to a Resources folder, without the file extension.
		// A missing asset, or one of another type, gives null.
		GameObject prefab = Resources.Load<GameObject>(path + "/" + name);
		if(prefab != null)
		{
			return prefab;
		}
		return null;
	}

	public static Sprite GetSpriteByName(string path, string name)
	{
		Sprite sprite = Resources.Load<Sprite>(path + "/" + name);
		if(sprite != null)
		{
			return sprite;
		}
		return null;
	}

	public static Sprite GetSpriteByPath(string path)
	{
		Sprite sprite = Resources.Load<Sprite>(path);
		if(sprite != null)
		{
			return sprite;
		}
		return null;
	}
}
