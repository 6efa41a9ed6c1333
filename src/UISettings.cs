/*
 * Gathers reset callbacks from controls: addResetListener finds the nearest UISettings on the
 * object or its parents and adds the callback, and reset invokes them all.
 */
using UnityEngine;
using UnityEngine.Events;

public class UISettings : MonoBehaviour {

    public UnityEvent onReset = new UnityEvent();
    public void reset() {
        onReset.Invoke();
    }

    public static void addResetListener(GameObject _this, UnityAction reset) {
        UISettings obj = _this.GetComponentInParent<UISettings>();
        if(obj)
            obj.onReset.AddListener(reset);
    }
}
