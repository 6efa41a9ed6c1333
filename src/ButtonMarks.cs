/*
 * Each frame, places the two coin markers on either side of the currently selected UI element so
 * they frame its label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonMarks : MonoBehaviour {
	public RectTransform coin1;
	public RectTransform coin2;

	EventSystem eventSystem { get { return EventSystem.current; } }
	
	// Update is called once per frame
	void Update () {
		var obj = eventSystem.currentSelectedGameObject;
		if (obj != null) {
			var rect = obj.GetComponent<RectTransform>();
			var txt = obj.GetComponentInChildren<Text>();
			// The gap is half the child Text's preferred width plus 32: a label 100 wide gives 82,
			// so the coins sit 82 left and right of the element's anchored position.
			float ajust = txt.preferredWidth / 2f + 32;
			coin1.anchoredPosition3D = rect.anchoredPosition3D + Vector3.left * ajust;
			coin2.anchoredPosition = rect.anchoredPosition + Vector2.right * ajust;
		}
	}
}
