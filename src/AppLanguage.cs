/*
 * Activates only the child named after the system language code ("es" for Spanish, otherwise "en")
 * and deactivates every other child.
 */
using UnityEngine;

public class AppLanguage : MonoBehaviour {
	void Start () {
		string sys_lan= "en";
		if (Application.systemLanguage == SystemLanguage.Spanish) {
			sys_lan= "es";
		}
		foreach (Transform trans in transform) {
			if (trans == transform) {
				continue;
			}
			if (trans.name.Equals(sys_lan)) {
				trans.gameObject.SetActive(true);
			} else {
				trans.gameObject.SetActive(false);
			}
		}
	}
}
