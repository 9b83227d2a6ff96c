// Stand-in for the I2 Localization plug-in (I2.Loc): a term table per language, filled by the scene.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static readonly Dictionary<string, Dictionary<string, string>> table = new Dictionary<string, Dictionary<string, string>>();
		static readonly List<Localize> enabled = new List<Localize>();
		static string current = "";

		/// <summary>Changing it re-localizes every enabled Localize; disabled ones follow when enabled.</summary>
		public static string CurrentLanguage
		{
			get { return current; }
			set { current = value ?? ""; foreach (Localize l in enabled.ToArray()) if (l != null) l.OnLocalize(); }
		}

		/// <summary>Stand-in only: the scene fills the language table (the plug-in's language asset).</summary>
		public static void AddTerm(string language, string term, string text)
		{
			if (!table.ContainsKey(language)) table[language] = new Dictionary<string, string>();
			table[language][term] = text;
		}

		/// <summary>The term's text in the current language, or null when the table lacks it.</summary>
		public static string GetTranslation(string term)
		{
			Dictionary<string, string> terms; string text;
			return table.TryGetValue(current, out terms) && terms.TryGetValue(term ?? "", out text) ? text : null;
		}

		internal static void Register(Localize l, bool on) { if (on) enabled.Add(l); else enabled.Remove(l); }
	}

	/// <summary>Shows its Term, in the current language, in the Text on its object.</summary>
	public class Localize : MonoBehaviour
	{
		public string Term = "";

		public void SetTerm(string term) { Term = term; OnLocalize(); }

		public void OnLocalize()
		{
			string text = LocalizationManager.GetTranslation(Term);
			Text label = GetComponent<Text>();
			if (text != null && label != null) label.text = text;
		}

		void OnEnable() { LocalizationManager.Register(this, true); OnLocalize(); }
		void OnDisable() { LocalizationManager.Register(this, false); }
	}
}
