/*
 * Opens prefMenu from the enclosing Menu when clicked, invoking onLoadMenu first; the enclosing
 * Menu becomes the new menu's back menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ButtonMenu : MonoBehaviour {
	public Menu prefMenu;
	public UnityEvent onLoadMenu;
	
	// Use this for initialization
	void Start () {
		GetComponent<Button>().onClick.AddListener(loadMenu);
	}

	public void loadMenu() {
		onLoadMenu.Invoke();
		GetComponentInParent<Menu>().loadMenu(prefMenu);
	}
}
