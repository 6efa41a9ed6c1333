using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.EventSystems;

public class MenuManager : MonoBehaviour {

	private static MenuManager singleton;

	public Menu mainMenu;
	public Menu pause;

	private StandaloneInputModule inputModule;

	/// <summary>
	/// Lista dos menus instanciados
	/// </summary>
	[HideInInspector]
	public List<Menu> menus = new List<Menu>();

	void Awake() {
		singleton = this;
		// Time.timeScale carries over between scenes, so a scene left while paused would otherwise
		// start frozen.
		Time.timeScale = 1;
		GetComponentsInChildren(menus); // grava todos os menus filhos na lista
		inputModule = GetComponent<StandaloneInputModule>();
		
		if (mainMenu != null && menus.Count == 0) {
			loadMenu(mainMenu); // Se ainda não tiver nenhum menu carregado, abre o main menu.
		}
	}

	void Update() {
		if (Input.anyKeyDown) {
			calcEventSystem();
		}

		if (pause != null && InputManager.pauseDown) {
			// The pause menu opens only when no menu is active, so it never stacks over an open
			// one.
			Menu menu = singleton.menus.Find(o => o.gameObject.activeSelf);
			if (menu == null) {
				loadMenu(pause);
			}
		}
	}

	public static void calcEventSystem() {
		// Chooses the input axis name used as submit. This runs on every key press and whenever a
		// menu is enabled.
		if (InputManager.useXboxDefault && (InputManager.useXbox || InputManager.calcContainXbox())) {
			singleton.inputModule.submitButton = "xbox.Submit";
		} else {
			singleton.inputModule.submitButton = "gen.Submit";
		}
	}

	/// <summary>
	/// Função para carregar menus filhos. Basta passar o prefab do menu por parâmetro.
	/// </summary>
	public static Menu loadMenu(Menu prefMenu) {
		// Primeiro verifica se aquele menu já foi aberto anteriormente ou não. 
		var menu = singleton.menus.Find(o => o.name.Equals(prefMenu.name));
		if (menu == null) {
			// caso não tenha, instancia o novo menu.
			menu = Instantiate(prefMenu, singleton.transform);
			// Instantiate adds a clone suffix to the name. Restoring the prefab name lets the
			// lookup above reuse this instance.
			menu.name = prefMenu.name;
			singleton.menus.Add(menu);
		}

		menu.gameObject.SetActive(true);
		return menu;
	}
}
