using UnityEngine;

/// <summary>
/// Steps a SpriteRenderer through sprites at fps. Enabling it runs it from the first sprite, and so
/// does play(), even while it runs. A non-looping anim disables itself on its last sprite.
/// </summary>
public class SpriteAnim : MonoBehaviour {

	public SpriteRenderer render;
	public Sprite[] sprites;
	public float fps = 12;
	public bool loop;

	private float time;

	public void play() {
		enabled = true;
		OnEnable();
	}

	void OnEnable() {
		time = 0;
		setSprite();
	}

	void Update() {
		time += Time.deltaTime;
		setSprite();
	}

	void setSprite() {
		if (render == null || sprites == null || sprites.Length == 0) return;
		int i = (int)(time * fps);
		if (loop) {
			i %= sprites.Length;
		} else if (i >= sprites.Length - 1) {
			i = sprites.Length - 1;
			enabled = false;
		}
		render.sprite = sprites[i];
	}
}
