using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cache per T holding one instance and the current slot.
/// </summary>
[System.Serializable]
public class SaveGame<T> where T : SaveInfoBase
{

	private static int slot = 0;
	private static T _instance;

	/// <summary>
	/// Gets the instance.
	/// </summary>
	public static T instance {
		// Loads slot 0 on first access.
		get {
			if (_instance == null) {
				load();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Save this instance.
	/// </summary>
	public static void save() {
		// Writes the cached instance to the current slot. The instance must not be null.
		setSlot(_instance, slot);
	}

	/// <summary>
	/// Save the specified instance and slotId.
	/// </summary>
	/// <param name="instance">Instance.</param>
	/// <param name="slotId">Slot identifier.</param>
	public static void save(T instance, int slotId) {
		_instance = instance;
		slot = slotId;
		setSlot(_instance, slot);
	}

	/// <summary>
	/// Sets the slot.
	/// </summary>
	/// <param name="instance">Instance.</param>
	/// <param name="slotId">Slot identifier.</param>
	public static void setSlot(T instance, int slotId) {
		if (isSteam()) {
		} else {
			// The key is saveName plus the slot, e.g. "settings0" or "save2".
			PlayerPrefs.SetString(instance.saveName() + string.Empty + slotId, JsonUtility.ToJson(instance));
			PlayerPrefs.Save();
		}
		slot = slotId;
	}

	/// <summary>
	/// Load the specified slotId.
	/// </summary>
	/// <param name="slotId">Slot identifier.</param>
	public static T load(int slotId = 0) {
		// A missing slot yields a new T, so after load the instance is never null.
		_instance = getSlot(slotId);
		slot = slotId;
		if (_instance == null) {
			_instance = System.Activator.CreateInstance<T>();
		}
		return _instance;
	}

	public static T getSlot(int slotId) {
		if (isSteam()) {
		} else {
			// A T is created only to read saveName, so T needs a parameterless constructor.
			string str = PlayerPrefs.GetString(System.Activator.CreateInstance<T>().saveName() + string.Empty + slotId, string.Empty);
			if (str != string.Empty) {
				return JsonUtility.FromJson<T>(str);
			}
		}

		return default(T);
	}

	/// <summary>
	/// Gets the slots.
	/// </summary>
	/// <returns>The slots.</returns>
	public static List<T> getSlots() {
		// Stops at the first empty slot, so slots after a gap are not listed.
		List<T> list = new List<T>();
		int i = 0;
		T save = getSlot(i);
		while (save != null) {
			list.Add(save);
			i++;
			save = getSlot(i);
		}
		return list;
	}

	/// <summary>
	/// Always false, so PlayerPrefs is always used.
	/// </summary>
	static bool isSteam() {
            return false;
	}
}
