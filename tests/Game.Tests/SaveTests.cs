/*
 * Tests SaveGame<T> slots stored in PlayerPrefs and SaveMaster's level progress. Slots are keyed
 * by a type name plus a number, for example "save3" and "settings0". SaveMaster keeps the loaded
 * slot in static fields, so the last test clears them and reloads to prove its progress was
 * written.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SaveTests : World {
    [Fact]
    public void slots_are_keyed_by_name_and_number_missing_ones_load_new_and_listing_stops_at_a_gap() {
        // Loading a missing slot gives a new object but does not store it, so getSlot still
        // returns null.
        Assert.NotNull(SaveGame<SaveSlot>.load(2));
        Assert.Null(SaveGame<SaveSlot>.getSlot(2));
        foreach (var id in new[] { 0, 1, 3 }) SaveGame<SaveSlot>.save(new SaveSlot { slotId = id }, id);
        // Slots 0, 1 and 3 are saved, but the listing stops at the gap at 2.
        Assert.Equal(new[] { 0, 1 }, SaveGame<SaveSlot>.getSlots().Select(s => s.slotId));

        SaveGame<SaveSlot>.load(1).normalLevels[4].caps = 2;
        // Called with no arguments, save writes the slot loaded last, here slot 1, so slot 0 keeps
        // 0 caps.
        SaveGame<SaveSlot>.save();
        Assert.Equal(2, SaveGame<SaveSlot>.getSlot(1).normalLevels[4].caps);
        Assert.Equal(0, SaveGame<SaveSlot>.getSlot(0).normalLevels[4].caps);
        SaveGame<SaveSettings>.save(new SaveSettings(), 0);
        Assert.True(PlayerPrefs.HasKey("settings0") && PlayerPrefs.HasKey("save3"));
    }

    [Fact]
    public void getUnlockedLevel_is_the_first_unplayed_level_or_the_last() {
        var levels = SaveMaster.saveSlot.normalLevels;
        Assert.Equal(0, SaveMaster.getUnlockedLevel());
        levels[0].status = 2;
        levels[1].status = 1;
        // Level 0 has status 2 and level 1 has status 1, so index 2 is the first level with status
        // 0.
        Assert.Equal(2, SaveMaster.getUnlockedLevel());
        for (int i = 0; i < levels.Length; i++) levels[i].status = 1;
        // When every level is played, the result is the last index, 25.
        Assert.Equal(25, SaveMaster.getUnlockedLevel());
    }

    [Fact]
    public void loadNextLevel_keeps_the_best_caps_stars_at_three_saves_and_loads_the_next_map() {
        SaveMaster.loadNextLevel(2);
        Host.frame();
        Assert.Equal(("mapB", 1), (Host.sceneName, SaveMaster.currentLevel));
        // Finishing level 0 with 2 caps marks it played with status 1 and moves to level 1, whose
        // scene is mapB.
        Assert.Equal(new Level { status = 1, caps = 2 }, SaveMaster.saveSlot.normalLevels[0]);
        SaveMaster.currentLevel = 0;
        SaveMaster.loadNextLevel(3);
        SaveMaster.currentLevel = 0;
        SaveMaster.loadNextLevel(1);
        // Three caps raise the status to 2, and a later run with 1 cap lowers neither the caps nor
        // the status.
        Assert.Equal(new Level { status = 2, caps = 3 }, SaveMaster.saveSlot.normalLevels[0]);
        SaveMaster.currentLevel = 25;
        SaveMaster.loadNextLevel(1);
        SaveMaster.loadNextLevel(2);
        // At level 25, currentLevel stays 25 and the best run, 2 caps, is kept.
        Assert.Equal((25, new Level { status = 1, caps = 2 }), (SaveMaster.currentLevel, SaveMaster.saveSlot.normalLevels[25]));

        // Clearing both cached instances forces the new SaveMaster to read PlayerPrefs, which
        // shows that loadNextLevel saved.
        typeof(SaveMaster).GetField("_saveSlot", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        typeof(SaveGame<SaveSlot>).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        new GameObject("save").AddComponent<SaveMaster>();
        Host.frame();
        Assert.Equal(new Level { status = 2, caps = 3 }, SaveMaster.saveSlot.normalLevels[0]);
        // Level 0 is played and level 1 is not, so 1 is unlocked even though level 25 is played.
        Assert.Equal(1, SaveMaster.getUnlockedLevel());
    }
}
