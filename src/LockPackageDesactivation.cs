using UnityEngine;

/// <summary>
/// The lock over a package to buy; index is the package's place in the bought products.
/// </summary>
public class LockPackageDesactivation : MonoBehaviour {
    public int index;

    void Start () {
        if (DataManager.GetInstance ().getBoughtProductStateByID (index)) {
            Unlock ();
        }
    }

    public void Unlock () {
        gameObject.SetActive (false);
    }
}
