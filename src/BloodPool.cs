using UnityEngine;

/// <summary>
/// The pool of blood that a dead zombie leaves on the ground.
/// </summary>
public class BloodPool : MonoBehaviour {
}
