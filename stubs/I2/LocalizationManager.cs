// Stands in for I2 Localization's I2.Loc.LocalizationManager: the language source, read from the
// table Resources/I2Languages (one row a term, a column a language), the languages on offer (its
// columns) and the current one (the first at the start). As in I2, setting a language that is not
// on offer changes nothing.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static List<string> languages;
		static Dictionary<string, string[]> terms;
		static string mCurrentLanguage;

		public static string CurrentLanguage
		{
			get { LoadSource(); return mCurrentLanguage; }
			set
			{
				LoadSource();
				if (languages.Contains(value))
					mCurrentLanguage = value;
			}
		}

		public static List<string> GetAllLanguages() { LoadSource(); return new List<string>(languages); }

		// The term's text in the current language; null for a term the source lacks.
		internal static string GetTranslation(string Term)
		{
			LoadSource();
			string[] texts;
			if (Term == null || !terms.TryGetValue(Term, out texts))
				return null;
			return texts[languages.IndexOf(mCurrentLanguage) + 1];
		}

		// First line a note, second the header (Term, then a column a language), then a row a term.
		static void LoadSource()
		{
			if (terms != null)
				return;
			string[] lines = Resources.Load<TextAsset>("I2Languages").text.Replace("\r", "").Split('\n');
			string[] header = lines[1].Split(',');
			languages = new List<string>(header).GetRange(1, header.Length - 1);
			mCurrentLanguage = languages[0];
			terms = new Dictionary<string, string[]>();
			for (int i = 2; i < lines.Length; i++)
			{
				string[] texts = lines[i].Split(',');
				if (texts.Length == header.Length)
					terms[texts[0]] = texts;
			}
		}
	}
}
