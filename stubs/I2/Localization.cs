// Stand-in for I2 Localization's core: the terms and their translations come from one plain data file that ships with
// the game (src/I2Languages.tsv: a term a line, a column a language). Setting CurrentLanguage to a language of the file
// re-translates every Localize component; an unknown language is refused.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		const string TermsFile = "I2Languages.tsv";
		static List<string> languages;
		static Dictionary<string, string[]> terms;
		static string current;

		static void Load()
		{
			if (terms != null) return;
			var lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, TermsFile));
			languages = lines[0].Split('\t').Skip(1).ToList();
			terms = new Dictionary<string, string[]>();
			foreach (var line in lines.Skip(1).Where(l => l.Length > 0))
			{
				var cols = line.Split('\t');
				terms[cols[0]] = cols.Skip(1).Select(c => c.Replace("\\n", "\n")).ToArray();
			}
			current = languages[0];
		}

		public static string CurrentLanguage
		{
			get { Load(); return current; }
			set
			{
				Load();
				var lang = Supported(value);
				if (lang == null) { Debug.LogWarning("Language '" + value + "' is not in the localization source"); return; }
				if (lang == current) return;
				current = lang;
				foreach (var l in UnityEngine.Object.FindObjectsOfType<Localize>()) l.OnLocalize();
			}
		}

		static string Supported(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			return languages.FirstOrDefault(l => string.Equals(l, name, StringComparison.OrdinalIgnoreCase))
				?? languages.FirstOrDefault(l => string.Equals(l, name.Split('(')[0].Trim(), StringComparison.OrdinalIgnoreCase));
		}

		public static List<string> GetAllLanguages() { Load(); return languages.ToList(); }

		public static bool HasLanguage(string Language, bool AllowDiscartingRegion = true, bool Initialize = true)
		{
			Load();
			return AllowDiscartingRegion ? Supported(Language) != null : languages.Contains(Language);
		}

		/// <summary>The term's text in the current language; empty when the term is missing.</summary>
		public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0)
		{
			Load();
			string[] row;
			if (Term == null || !terms.TryGetValue(Term, out row)) return string.Empty;
			int i = languages.IndexOf(current);
			return i < row.Length ? row[i] : string.Empty;
		}
	}

	public static class ScriptLocalization
	{
		public static string Get(string Term, bool FixForRTL = false, int maxLineLengthForRTL = 0)
		{
			return LocalizationManager.GetTermTranslation(Term, FixForRTL, maxLineLengthForRTL);
		}
	}

	/// <summary>Puts the translation of its term into the Text or UILabel of its object, now and at each change of language.</summary>
	public class Localize : MonoBehaviour
	{
		/// <summary>The translation being applied; a callback may change it before it is shown.</summary>
		public static string MainTranslation;

		public string Term = "";
		public MonoBehaviour CallbackTarget;
		public string CallbackMethodName = "";

		void OnEnable() { OnLocalize(); }

		public void OnLocalize()
		{
			MainTranslation = LocalizationManager.GetTermTranslation(Term);
			if (CallbackTarget != null && CallbackMethodName.Length > 0)
				CallbackTarget.SendMessage(CallbackMethodName, SendMessageOptions.DontRequireReceiver);
			var text = GetComponent<UnityEngine.UI.Text>();
			if (text != null) text.text = MainTranslation;
			var label = GetComponent<UILabel>();
			if (label != null) label.text = MainTranslation;
		}
	}

	public class LanguageSource : MonoBehaviour
	{
		public List<string> GetLanguages() { return LocalizationManager.GetAllLanguages(); }
	}
}
