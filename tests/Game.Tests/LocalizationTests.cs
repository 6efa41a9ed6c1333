/*
 * Tests the static LocalizationManager: how language files are parsed, which languages and display
 * names it lists, how switching language fires its update event, and how GameSettings.load picks
 * the starting language. The manager keeps its state in static fields, so the constructor and
 * Dispose both clear those fields through reflection. Dispose also restores the Application data
 * path and system language that the tests overwrite. Language files are written to
 * StreamingAssets/Languages/<name>.txt under the world's dir before the manager is first queried.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class LocalizationTests : World, IDisposable {
    /// <summary>
    /// Both values are captured at construction so Dispose can put back the globals changed by
    /// languages() and by the theory.
    /// </summary>
    readonly string dataPath = Application.dataPath;
    readonly SystemLanguage systemLanguage = Application.systemLanguage;

    public LocalizationTests() { forget(); }

    /// <summary>
    /// This hides World.Dispose. The globals are restored and the caches cleared before the base
    /// teardown runs.
    /// </summary>
    public new void Dispose() {
        Application.dataPath = dataPath;
        Application.systemLanguage = systemLanguage;
        forget();
        base.Dispose();
    }

    /// <summary>Drops what the manager cached, so the next call reads the folder again.</summary>
    static void forget() {
        var t = typeof(LocalizationManager);
        const BindingFlags f = BindingFlags.Static | BindingFlags.NonPublic;
        // The caches are static, so they are cleared in place. GetField returns null for a name
        // that matches no field, and this line then throws.
        foreach (var n in new[] { "listLanguages", "listLanguageNames", "localizedText" }) ((IDictionary)t.GetField(n, f).GetValue(null)).Clear();
        t.GetField("selLang", f).SetValue(null, "English");
        t.GetField("loadLang", f).SetValue(null, "");
        // A fresh event drops listeners left by earlier tests, such as the counter added in the
        // second test.
        LocalizationManager.onUpdateLanguage = new UnityEvent();
    }

    /// <summary>
    /// With no files, this only points dataPath at dir, so no Languages folder exists; the second
    /// test relies on that to get English alone.
    /// </summary>
    void languages(params (string name, string text)[] files) {
        Application.dataPath = dir;
        if (files.Length == 0) return;
        var folder = Directory.CreateDirectory(Path.Combine(dir, "StreamingAssets", "Languages")).FullName;
        foreach (var (name, text) in files) File.WriteAllText(Path.Combine(folder, name + ".txt"), text);
    }

    static string get(string id) => LocalizationManager.getLocalizedValue(id);

    [Fact]
    public void texts_are_id_text_pairs_skipping_comment_and_blank_lines_and_the_first_duplicate_wins_with_no_language_set() {
        languages(("English", "# comment\n$languageName\nInglês\n\na\nA1\nb\n#note\nc\nC\na\nA2\nlast"));
        // Trace: comment and blank lines are dropped, "a" keeps A1 even though A2 comes later, "c"
        // maps to C, and "b" and "last" have no entry, so each comes back as its own id.
        Assert.Equal(("A1", "b", "C", "last", "Inglês"), (get("a"), get("b"), get("c"), get("last"), get("$languageName")));
    }

    [Fact]
    public void languages_are_the_files_plus_English_named_by_languageName_and_unknown_ones_are_ignored() {
        // No folder means English is the only language, and an unknown id such as "hi" is returned
        // unchanged.
        languages();
        LocalizationManager.language = "English";
        Assert.Equal(new[] { "English" }, LocalizationManager.languages.Select(l => l.lang));
        Assert.Equal("hi", get("hi"));

        forget();
        // Alpha names itself Zeta through $languageName, while Beta has no name line.
        languages(("Alpha", "$languageName\nZeta\nhi\nOla"), ("Beta", "hi\nHey"));
        int fired = 0;
        LocalizationManager.onUpdateLanguage.AddListener(() => fired++);
        // Alpha is at 1 in the names list Beta, Zeta. English has no file, so it has no entry and
        // gives -1.
        Assert.Equal((1, -1), (LocalizationManager.getLanguageNamesIndex("Alpha"), LocalizationManager.getLanguageNamesIndex("English")));
        Assert.Equal(new[] { "Alpha", "Beta", "English" }, LocalizationManager.languages.Select(l => l.lang));
        Assert.Equal(new[] { "Beta", "Zeta" }, LocalizationManager.languageNames.Select(l => l.name));
        // An unknown language leaves English selected and does not fire the event.
        LocalizationManager.language = "Klingon";
        Assert.Equal(("English", 0), (LocalizationManager.language, fired));
        LocalizationManager.language = "Alpha";
        // A valid switch fires the event once and reloads the texts from Alpha's file.
        Assert.Equal(("Alpha", 1, "Ola"), (LocalizationManager.language, fired, get("hi")));
    }

    /// <summary>
    /// An empty save falls back to the device language, and a Spanish device falls back to English.
    /// A saved language wins over the device, and an empty saved language gives English even on a
    /// Portuguese device.
    /// </summary>
    [Theory]
    [InlineData("", SystemLanguage.Portuguese, "Portuguese")]
    [InlineData(null, SystemLanguage.Spanish, "English")]
    [InlineData("{\"language\":\"Portuguese\"}", SystemLanguage.English, "Portuguese")]
    [InlineData("{\"language\":\"\"}", SystemLanguage.Portuguese, "English")]
    public void GameSettings_load_takes_the_saved_language_else_the_device_one_if_it_has_a_file(string save, SystemLanguage device, string language) {
        Application.systemLanguage = device;
        ScriptableObject.CreateInstance<GameSettings>().load(save);
        Assert.Equal(language, LocalizationManager.language);
    }
}
