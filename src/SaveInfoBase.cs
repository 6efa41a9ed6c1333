/*
 * Base for stored records; saveName gives the key prefix that SaveGame joins with the slot number.
 */
using UnityEngine;

public class SaveInfoBase
{
    public virtual string saveName() {
		return "save";
	}
}
