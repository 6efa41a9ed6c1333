/*
 * Holds a ButtonStyleTable reference that can be assigned to an object in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonStyle : MonoBehaviour {
	public ButtonStyleTable buttonStyle;
}
