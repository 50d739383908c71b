/*
 * Record of an enemy's character, wand and spell; Create sets the private fields, and getter-only
 * properties read them back.
 */
using UnityEngine;

[System.Serializable]
public class DataEnemy
{
	[SerializeField] Chars _charID;
	[SerializeField] Wands _wandID;
	[SerializeField] Spells _spellID;

	// DataEnemy - create
	public DataEnemy ()
	{
	}

	// Create
	public static DataEnemy Create(Chars charID, Wands wandID, Spells spellID){
		DataEnemy dataEnemy = new DataEnemy();
		dataEnemy._charID = charID;
		dataEnemy._wandID = wandID;
		dataEnemy._spellID = spellID;
		return dataEnemy;
	}

	// CharID
	public Chars CharID{
		get{
			return _charID;
		}
	}

	// WandID
	public Wands WandID{
		get{
			return _wandID;
		}
	}

	// SpellID
	public Spells SpellID{
		get{
			return _spellID;
		}
	}
}
