using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonLevel : MonoBehaviour {
	public int id;
	public Image image;
	public Image star;
	public Sprite _on;
	public Sprite off;
	public Sprite locked;

	Button but;

	// Use this for initialization
	void Awake () {
		but = GetComponent<Button>();
		but.onClick.AddListener(loadLevel);
	}

	void OnEnable() {
		// id indexes normalLevels, so it must be in range. A status above 0 shows the on sprite,
		// and exactly 2 also shows the star.
		int status = SaveMaster.saveSlot.normalLevels[id].status;
		image.sprite = status > 0 ? _on : off;
		// Levels beyond the unlocked one show the locked sprite and are not clickable, whatever
		// their status.
		if (id > SaveMaster.getUnlockedLevel()) {
			image.sprite = locked;
		}
		star.gameObject.SetActive(status == 2);
		but.interactable = id <= SaveMaster.getUnlockedLevel();
	}

	public void loadLevel() {
		SaveMaster.currentLevel = id;
		SceneManager.LoadScene(name); // Passa o nome do próprio objeto como nome da cena.
		// Obs: O nome do objeto deve ser idêntico ao nome da cena desejada.
	}
}
