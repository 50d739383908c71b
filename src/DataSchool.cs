/*
 * Describes a school: its ID, its default character and a text. Create sets all three, and SetData
 * can later replace the character and text while the school ID stays the same.
 */
using UnityEngine;

[System.Serializable]
public class DataSchool
{
	[SerializeField] Schools _schoolID;
	[SerializeField] Chars _defaultCharID;
	[SerializeField] string _text;

	// DataSchool - create
	public DataSchool ()
	{
	}

	// Create
	public static DataSchool Create(Schools schoolID, Chars defaultCharID, string text){
		DataSchool dataSchool = new DataSchool();
		dataSchool._schoolID = schoolID;
		dataSchool._defaultCharID = defaultCharID;
		dataSchool._text = text;
		return dataSchool;
	}

	// SetData
	public void SetData(Chars defaultCharID, string text){
		_defaultCharID = defaultCharID;
		_text = text;
	}

	// SchoolID
	public Schools SchoolID{
		get{
			return _schoolID;
		}
	}

	// DefaultCharID
	public Chars DefaultCharID{
		get{
			return _defaultCharID;
		}
	}

	// Text
	public string Text{
		get{
			return _text;
		}
	}
}
