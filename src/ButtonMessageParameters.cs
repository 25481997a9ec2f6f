using UnityEngine;

/// <summary>
/// The parameters that a button's message carries, read from the sender by its receiver.
/// </summary>
public class ButtonMessageParameters : MonoBehaviour {
    public int intParam;
    public string stringParam;
}
