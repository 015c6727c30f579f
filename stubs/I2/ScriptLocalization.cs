// Stands in for I2 Localization's I2.Loc.ScriptLocalization: a term's text in the current language,
// from the language source that LocalizationManager reads; a term the source lacks comes back as
// itself.
namespace I2.Loc
{
	public static class ScriptLocalization
	{
		public static string Get(string Term) { return LocalizationManager.GetTranslation(Term) ?? Term; }
	}
}
