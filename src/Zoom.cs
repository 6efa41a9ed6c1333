/*
 * Sets each listed camera's orthographic size from screen height: a 720-pixel screen at zoom 2
 * gives 720 / 32 / 2 / 2 = 5.625.
 */
using UnityEngine;

public class Zoom : MonoBehaviour {
	public const float PPU = 32;

	public Camera[] vCamera;
	public float zoom = 2;

	[ContextMenu("Zoom")]
	public void Awake() {
		float ort = Screen.height / PPU / 2 / zoom;
		foreach (var cam in vCamera) {
			cam.orthographicSize = ort;
		}
	}

}
