/*
 * Base asset for one settings group, stored as a string under its getID key.
 */
using UnityEngine;

public class Settings : ScriptableObject
{
	public virtual string getSave() {
		return string.Empty;
	}
	public virtual void load(string s) {
	}
	public virtual string getID() {
		return string.Empty;
	}
}
