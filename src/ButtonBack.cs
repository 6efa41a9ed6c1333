/*
 * Makes the attached Button close the enclosing Menu and reopen its back menu, and registers
 * itself with that Menu so Cancel input can fire the same click.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ButtonBack : MonoBehaviour
{
	void Start() {
		var button = GetComponent<Button>();
		if (button) {
			button.onClick.AddListener(back);
		}
		GetComponentInParent<Menu>().buttonBack = this;
	}

	public void click() {
		var button = GetComponent<Button>();
		if (button) {
			button.onClick.Invoke();
		}
	}

	public void back() {
		var menu = GetComponentInParent<Menu>();
		if (menu) {
			menu.goBackMenu();
		}
	}
}
