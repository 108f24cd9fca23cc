/*
 * Maps a Unity SystemLanguage to a two-letter code, and a code to a default culture name. Only
 * German, English, Spanish, French and Italian are mapped. Anything else yields null, so callers
 * need a fallback.
 */
using UnityEngine;

public class LocalizationBehaviour : MonoBehaviour
{
	public static string SystemLanguageToLanguageCode(SystemLanguage language)
	{
		switch(language)
		{
			case SystemLanguage.German:
				return "de";
			case SystemLanguage.English:
				return "en";
			case SystemLanguage.Spanish:
				return "es";
			case SystemLanguage.French:
				return "fr";
			case SystemLanguage.Italian:
				return "it";
			default:
				return null;
		}
	}

	private static string DefaultLanguageCultureName(string languageCode)
	{
		switch(languageCode)
		{
		case "de":
			return "de-DE";
		case "en":
			return "en-US";
		case "es":
			return "es-ES";
		case "fr":
			return "fr-FR";
		case "it":
			return "it-IT";
		default:
			return null;
		}
	}
}
