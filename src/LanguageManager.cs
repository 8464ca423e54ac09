/// <summary>
/// Texts by key from the language bundle: "cf" (Vietnamese, the default) or "cf_en" (English).
/// </summary>
public class LanguageManager {

	public static void LoadLanguageFile (Language language) {
		Localize.initI18nSupport(language == Language.English ? "cf_en" : "cf");
	}

	public static string GetText (string key) {
		return Localize.getString(key);
	}
}
