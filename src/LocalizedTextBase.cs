/*
 * Base for localized components. Start subscribes verify to language changes and calls it once,
 * and OnDestroy unsubscribes. retiraAcentos replaces each listed accented letter with the plain
 * letter at the same index, for example ã with a.
 */
using UnityEngine;

public class LocalizedTextBase : MonoBehaviour {

    public virtual void Start() {
        LocalizationManager.onUpdateLanguage.AddListener(verify);
        verify();
    }

    public virtual void verify() {
    }

    public void OnDestroy() {
        LocalizationManager.onUpdateLanguage.RemoveListener(verify);
    }

    public string retiraAcentos(string text) {
        string accented = "ÄÅÁÂÀÃäáâàãÉÊËÈéêëèÍÎÏÌíîïìÖÓÔÒÕöóôòõÜÚÛüúûùÇç";
        string plain = "AAAAAAaaaaaEEEEeeeeIIIIiiiiOOOOOoooooUUUuuuuCc";

        for(int i = 0; i < accented.Length; i++) {
            text = text.Replace(accented[i].ToString(), plain[i].ToString());
        }

        return text;
    }
}
