using System.Collections.Generic;
using UnityEngine;

namespace FenveFen
{
    /// <summary>
    /// The app language, kept in PlayerPrefs; English until another is chosen.
    /// </summary>
    public static class Languages
    {
        /// <summary>
        /// Member names are also the names of LangButton's icon sprites.
        /// </summary>
        public enum Language
        {
            English,
            Russian
        }

        /// <summary>
        /// The languages offered, with their codes.
        /// </summary>
        public static Dictionary<Language, string> languages = new Dictionary<Language, string>()
        {
            { Language.English, "en" },
            { Language.Russian, "ru" },
        };

        public static System.Action<Language> OnLangChange;

        private const string LangKey = "Languages:Language";

        /// <summary>
        /// A stored value that is not an offered language reads as English.
        /// </summary>
        public static Language GetLanguage()
        {
            Language lang = (Language)PlayerPrefs.GetInt(LangKey, (int)Language.English);
            if (!languages.ContainsKey(lang))
                lang = Language.English;
            return lang;
        }

        public static void SetLanguage(Language lang)
        {
            PlayerPrefs.SetInt(LangKey, (int)lang);
            if (OnLangChange != null)
                OnLangChange(lang);
        }
    }
}
