/*
 * Keeps a process-wide list of language providers, each identified by its Language name, and
 * tracks which one is current. The first provider added becomes current, removing the current one
 * switches to the first remaining provider or to none, and SetCurrentLanguage only accepts names
 * already in the list. GetValues and GetValue read the current provider's dictionary on every
 * call, so they throw until at least one language has been added.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CYSAREX.Utils.Multilang
{

    public interface ILanguage
    {
        string Language { get; }
        /// <summary>
        /// Called again on every GetValues or GetValue lookup; the helper keeps no copy of the
        /// dictionary.
        /// </summary>
        Dictionary<string, string> GetLanguage();
    }

    public static class MultilangHelper
    {
        private static ILanguage CurrentLanguage { get; set; }
        private static List<ILanguage> SupportedLanguages { get; }

        static MultilangHelper()
        {
            SupportedLanguages = new List<ILanguage>();
        }

        /// <summary>
        /// Names come out in the order the providers were added.
        /// </summary>
        public static List<string> GetSupportedLanguages()
        {
            return SupportedLanguages.Select(x => x.Language).ToList();
        }

        public static void ClearSupportedLanguage()
        {
            SupportedLanguages.Clear();
            CurrentLanguage = null;
        }

        /// <summary>
        /// Duplicates are found by exact, case-sensitive name comparison, so en and EN count as two
        /// languages.
        /// </summary>
        public static void AddSupportedLanguage(ILanguage languageSupported)
        {
            if (languageSupported == null)
            {
                throw new Exception("It is null");
            }

            if (GetSupportedLanguages().Contains(languageSupported.Language))
            {
                throw new Exception("It is already supported Language");
            }

            SupportedLanguages.Add(languageSupported);

            if (SupportedLanguages.Count == 1)
            {
                CurrentLanguage = languageSupported;
            }
        }

        public static void RemoveSupportedLanguage(string language)
        {
            if (!GetSupportedLanguages().Contains(language))
            {
                throw new Exception("Unsupported Language");
            }

            // Names are unique, so FirstOrDefault finds the single provider with this name.
            SupportedLanguages.Remove(SupportedLanguages.FirstOrDefault(x => x.Language.Equals(language)));

            if (CurrentLanguage != null && CurrentLanguage.Language.Equals(language))
            {
                CurrentLanguage = SupportedLanguages.Count > 0 ? SupportedLanguages.First() : null;
            }
        }

        public static ILanguage GetCurrentLanguage()
        {
            return CurrentLanguage;
        }

        public static void SetCurrentLanguage(string language)
        {
            // Selecting the language that is already current returns early without checking the
            // list.
            if (CurrentLanguage != null && CurrentLanguage.Language.Equals(language))
            {
                return;
            }
            if (!GetSupportedLanguages().Contains(language))
            {
                throw new Exception("Unsupported Language");
            }

            CurrentLanguage = SupportedLanguages.FirstOrDefault(x => x.Language.Equals(language));
        }

        public static Dictionary<string, string> GetValues()
        {
            var language = GetCurrentLanguage();
            if (language == null)
            {
                throw new Exception("No languages \u200B\u200Bsupported");
            }
            return language.GetLanguage();
        }

        public static string GetValue(string key)
        {
            var valores = GetValues();
            if (!valores.ContainsKey(key))
            {
                // A missing key does not throw; for the key title the result is [Resource not
                // found 'title'].
                return $"[Resource not found '{key}']";
            }
            return valores[key];
        }
    }
}
