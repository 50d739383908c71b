/*
 * JSON.Parse is a shorthand that hands the text straight to JSONNode.Parse.
 */
using SimpleJSON;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return JSONNode.Parse (aJSON);
		}
	}
}
