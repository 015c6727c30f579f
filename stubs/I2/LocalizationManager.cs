// Stands in for I2 Localization's I2.Loc.LocalizationManager: the languages on offer and the
// current one. As in I2, setting a language that is not on offer changes nothing.
using System.Collections.Generic;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static readonly string[] languages = { "English", "Chinese" };
		static string mCurrentLanguage = "English";

		public static string CurrentLanguage
		{
			get { return mCurrentLanguage; }
			set
			{
				if (System.Array.IndexOf(languages, value) >= 0)
					mCurrentLanguage = value;
			}
		}

		public static List<string> GetAllLanguages() { return new List<string>(languages); }
	}
}
