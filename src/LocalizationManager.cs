/*
 * Keeps a static, lazily built table of languages, found as .txt files under
 * StreamingAssets/Languages, plus the id/text pairs of the selected language. Setting language
 * checks the name against that table and raises onUpdateLanguage. getLocalizedValue reloads the
 * pairs whenever the selected language differs from the loaded one, and returns the id itself when
 * no text is found. Files alternate id and text lines, and a line after $languageName gives the
 * display name.
 */
using UnityEngine;
using System.IO;
using UnityEngine.Events;
using System.Collections.Generic;

public static class LocalizationManager {

    [System.Serializable]
    public class LanguageInfo {
        /// <summary>
        /// lang is the file name without extension, name is the display name, and dataPath is the
        /// full file path (empty for the built-in default).
        /// </summary>
        public string lang, name, dataPath;

        public LanguageInfo(string n, string d) {
            lang = n;
            dataPath = d;
        }
    }

    public static string languagesDirectory {
        get {
            return Application.streamingAssetsPath + "/Languages";
        }
    }

    /// <summary>
    /// Added with an empty path when the folder can't be read, or when it has files but none named
    /// English. File.Exists fails on that path, so no text loads and every id maps to itself.
    /// </summary>
    const string defLang = "English";

    public static UnityEvent onUpdateLanguage = new UnityEvent();

    /// <summary>
    /// loadLang records which language localizedText currently holds; starting empty forces the
    /// first lookup to load.
    /// </summary>
    static string selLang = defLang, loadLang = string.Empty;
    public static string language {
        get {
            return selLang;
        }
        set {
            loadLanguages();

            // Unknown names are ignored: the selection stays and no event fires.
            if(!listLanguages.ContainsKey(value))
                return;

            selLang = value;

            onUpdateLanguage.Invoke();
        }
    }

    static SortedList<string, LanguageInfo> listLanguages = new SortedList<string, LanguageInfo>();
    public static IList<LanguageInfo> languages {
        get {
            loadLanguages();

            return listLanguages.Values;
        }
    }

    static SortedList<string, LanguageInfo> listLanguageNames = new SortedList<string, LanguageInfo>();
    public static IList<LanguageInfo> languageNames {
        get {
            loadLanguageNames();

            return listLanguageNames.Values;
        }
    }

    /// <summary>
    /// The index follows languageNames order, which is sorted by display name. It is -1 for a
    /// language without a readable file, since those are left out of that list.
    /// </summary>
    public static int getLanguageNamesIndex(string lang) {

        for(int i = 0; i < languageNames.Count; i++) {
            if(languageNames[i].lang.Equals(lang))
                return i;
        }

        return -1;
    }

    static Dictionary<string, string> localizedText = new Dictionary<string, string>();

    public static string getLocalizedValue(string id) {

        if(loadLang != selLang) {
            loadLocalizedTexts(selLang);
        }

        string text = id;

        // On a miss TryGetValue sets text to null, which is why id is returned explicitly below.
        if(localizedText.TryGetValue(id, out text))
            return text;

        return id;
    }

    private static void loadLocalizedTexts(string language) {
        loadLanguages();
        if(!listLanguages.ContainsKey(language)) {
            return;
        }

        // Set before the file check, so a missing file doesn't trigger a reload on every lookup.
        loadLang = selLang;
        localizedText.Clear();

        string textDataPath = listLanguages[language].dataPath;

        if(!File.Exists(textDataPath)) {
            return;
        }

        string[] lines = File.ReadAllLines(textDataPath);

        // Reads id/text pairs. A blank or '#' line steps i back by one, which re-aligns the
        // pairing. Example: lines "#x","a","A" skip index 0, then pair a with A.
        for(int i = 0; i + 1 < lines.Length; i += 2) {

            if(string.IsNullOrEmpty(lines[i]) || string.IsNullOrEmpty(lines[i + 1]) ||
            lines[i][0] == '#' || lines[i + 1][0] == '#') {
                i--; continue;
            }

            string id = lines[i], text = lines[i + 1];
            try {
                // Duplicate ids throw here; the catch keeps the first text.
                localizedText.Add(id, text);
            } catch {

            }
        }
    }

    private static void loadLanguages() {
        // The table is cached once filled. An existing but empty folder leaves it empty, so the
        // folder is scanned again on each call.
        if(listLanguages.Count > 0)
            return;

        string[] languages;

        try {
            // GetFiles throws when the folder doesn't exist; the catch then installs only the
            // default language.
            languages = Directory.GetFiles(languagesDirectory, "*.txt", SearchOption.TopDirectoryOnly);
            if(languages.Length <= 0)
                return;
        } catch {

            listLanguages.Clear();
            listLanguages.Add(defLang, new LanguageInfo(defLang, string.Empty));

            return;
        }

        listLanguages.Clear();

        for(int i = 0; i < languages.Length; i++) {
            string lang = Path.GetFileNameWithoutExtension(languages[i]);

            LanguageInfo linfo = new LanguageInfo(lang, languages[i]);
            listLanguages.Add(linfo.lang, linfo);

            linfo.name = linfo.lang;
        }

        if(!listLanguages.ContainsKey(defLang)) {
            listLanguages.Add(defLang, new LanguageInfo(defLang, string.Empty));
        }
    }

    /// <summary>
    /// Built once and keyed by display name. Languages whose file doesn't exist are skipped, so the
    /// default with an empty path is missing from it.
    /// </summary>
    private static void loadLanguageNames() {

        loadLanguages();

        if(listLanguageNames.Count > 0)
            return;

        listLanguageNames.Clear();

        foreach(var lang in listLanguages.Values) {
            if(!File.Exists(lang.dataPath))
                continue;

            string[] lines = File.ReadAllLines(lang.dataPath);

            for(int i = 0; i < lines.Length; i++) {
                if(lines[i].Equals("$languageName")) {
                    // If $languageName appears more than once, the last one wins.
                    lang.name = lines[i + 1];
                } else continue;
            }

            listLanguageNames.Add(lang.name, lang);
        }
    }

    /// <summary>
    /// Uses the SystemLanguage enum name. For example, Portuguese is returned only if
    /// Portuguese.txt was found; otherwise the result is English.
    /// </summary>
    public static string getLocalLanguage() {
        string language = Application.systemLanguage.ToString();

        loadLanguages();
        if(listLanguages.ContainsKey(language)) {
            return language;
        }

        return defLang;
    }
}
