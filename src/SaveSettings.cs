/*
 * Stored settings record made of id and JSON-string pairs, kept under the "settings" key.
 * getSaveSettings returns the string of the first matching id, or null when none matches. save
 * rebuilds the whole list from the given Settings, then writes SaveGame's current SaveSettings
 * instance.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SaveSettings : SaveInfoBase
{
    public List<SaveSettingsString> saveSettings = new List<SaveSettingsString>();

    public override string saveName() {
        return "settings";
    }

    public string getSaveSettings(string id) {
        foreach (SaveSettingsString s in saveSettings) {
            if (s.id.Equals(id)) {
                return s.save;
            }
        }
        return null;
    }

    public void save(List<Settings> settings) {
        saveSettings.Clear();
        foreach(Settings s in settings) {
            SaveSettingsString save = new SaveSettingsString(s.getID(), s.getSave());
            saveSettings.Add(save);
        }
        SaveGame<SaveSettings>.save();
    }
}

[System.Serializable]
public class SaveSettingsString
{
    public string id;
    public string save;

    public SaveSettingsString(string id, string save) {
        this.id = id;
        this.save = save;
    }
}
