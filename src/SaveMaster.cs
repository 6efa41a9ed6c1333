using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class SaveSlot : SaveInfoBase
{
	public int slotId;
	public Level[] normalLevels = new Level[26];

	public override string saveName()
	{
		return "save";
	}
}

public class SaveMaster : MonoBehaviour
{
	public static int currentLevel = 0;

	static SaveSlot _saveSlot;
	/// <summary>
	/// Creates an empty slot without reading storage. After that, load() no longer reads slot 0.
	/// </summary>
	public static SaveSlot saveSlot {
		get {
			if(_saveSlot == null) {
				_saveSlot = new SaveSlot();
			}
			return _saveSlot;
		}
	}

	public void Start() {
		load();
	}

	public void load() {
		if (_saveSlot == null) {
			_saveSlot = SaveGame<SaveSlot>.load();
		}
	}

	public static void save() {
		// _saveSlot must be set first.
		SaveGame<SaveSlot>.save(_saveSlot, _saveSlot.slotId);
	}

	public static string getLevelName(int i) {
		// Index 0 gives "mapA" and 25 gives "mapZ".
		return "map" + (char)('A' + i);
	}

	/// <summary>
	/// Returns the first level with status 0, or the last index when all have a status.
	/// </summary>
	public static int getUnlockedLevel() {
		for (int i = 0; i < saveSlot.normalLevels.Length; i++) {
			if (saveSlot.normalLevels[i].status == 0) {
				return i;
			}
		}
		return saveSlot.normalLevels.Length-1;
	}

	public static void loadNextLevel(int caps) {
		// Only a better caps count is kept. 3 or more sets status 2, otherwise 1. Progress is
		// written to storage before the next scene loads; the last level is followed by itself.
		if (caps > saveSlot.normalLevels[currentLevel].caps) {
			saveSlot.normalLevels[currentLevel].caps = caps;
		}
		saveSlot.normalLevels[currentLevel].status = saveSlot.normalLevels[currentLevel].caps >= 3 ? 2 : 1;
		currentLevel = Mathf.Min(currentLevel + 1, saveSlot.normalLevels.Length - 1);
		save();
		SceneManager.LoadScene(getLevelName(currentLevel));
	}
}
