/*
 * Frames this object's own Text with the two coin markers, half its preferred width plus 32 to
 * each side, but only when updateCoins is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextMarks : MonoBehaviour {
	public RectTransform coin1;
	public RectTransform coin2;
	
	public void updateCoins () {
		var txt = GetComponent<Text>();
		if (txt != null) {
			var rect = GetComponent<RectTransform>();
			float ajust = txt.preferredWidth / 2f + 32;
			coin1.anchoredPosition3D = rect.anchoredPosition3D + Vector3.left * ajust;
			coin2.anchoredPosition = rect.anchoredPosition + Vector2.right * ajust;
		}
	}
}
