/*
 * Publishes the scene's asset table and audio source as statics in Awake, so playSfx can play
 * one-shot clips once Awake has run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameAssets : MonoBehaviour
{
	public static GameAssets singleton;
	public AssetsTable assetsTable;

	AudioSource aSource;

	void Awake() {
		singleton = this;
		AssetsTable.singleton = assetsTable;
		aSource = GetComponent<AudioSource>();
	}

	public static void playSfx(AudioClip clip) {
		singleton.aSource.PlayOneShot(clip);
	}
	public static void playSfx(AudioClip clip, float volumeScale) {
		singleton.aSource.PlayOneShot(clip, volumeScale);
	}
}
