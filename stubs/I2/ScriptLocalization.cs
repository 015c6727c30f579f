// Stands in for I2 Localization's I2.Loc.ScriptLocalization: no translations are written, so a
// term comes back as itself.
namespace I2.Loc
{
	public static class ScriptLocalization
	{
		public static string Get(string Term) { return Term; }
	}
}
