using UnityEngine;
using SimpleJSON;

/// <summary>
/// Text table read once from Resources/localization.json ({ "key": { "English": "...", ... } }); Languagemanager sets
/// the language. A text missing in that language falls back to English, a missing key gives the key itself.
/// </summary>
public class CustomLocalization
{
	public static string language = "English";
	static JSONNode table;

	public static string Get(string key)
	{
		if (table == null)
		{
			TextAsset data = (TextAsset)Resources.Load("localization", typeof(TextAsset));
			table = JSON.Parse(data != null ? data.text : "{}");
		}
		string text = table[key][language].Value;
		if (text == string.Empty)
			text = table[key]["English"].Value;
		return text == string.Empty ? key : text;
	}
}
