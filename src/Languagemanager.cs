/*
 * Picks the localization language from the device language at startup and offers a lookup that
 * turns escaped backslash-n pairs in localized text into real line breaks.
 */
using UnityEngine;

public class Languagemanager : MonoBehaviour
{

	private void Awake()
	{
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Vietnamese:
                CustomLocalization.language = "Vietnamese";
                break;
            case SystemLanguage.Japanese:
                CustomLocalization.language = "Japanese";
                break;
            default:
                CustomLocalization.language = "English";
                break;
        }

    }

	public static string Get(string key)
	{
		string s = CustomLocalization.Get(key);
		if (s.Contains("\\n"))
			s = s.Replace("\\n", "\n");
		return s;
	}
}
