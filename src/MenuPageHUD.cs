/*
 * When premium is set, Start deactivates each listed GameObject; otherwise they stay as they are.
 */
using UnityEngine;

public class MenuPageHUD : MonoBehaviour {
    public bool premium;
    public GameObject[] activatedGameObjectsTab;
	// Use this for initialization
	void Start () {
	    if (premium) {
            foreach (GameObject go in this.activatedGameObjectsTab) {
                go.SetActive (false);
            }
        }
	}
}
