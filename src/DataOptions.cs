/*
 * Option enums, where TypeBox.normal shares value 0 with coin, and a serializable per-level
 * record.
 */
using UnityEngine;

public enum QualityVideoSettings {
	Off,
	Low,
	Medium,
	High
}

public enum TypeBox {

	coin,
	normal = coin,
	heart,
	explosive,
	treasure

}

[System.Serializable]
public struct Level {
	public int status;
	public int caps;
}
