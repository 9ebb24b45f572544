using UnityEngine;

/// <summary>
/// Holds the object at the fixed rotation balanceVec, undoing any turn physics gives it.
/// </summary>
public class balanceFloor : MonoBehaviour {
    public Vector3 balanceVec;

	// Update is called once per frame
	void FixedUpdate () {
        // Set in FixedUpdate so it is applied at the physics step.
        transform.rotation = Quaternion.Euler(balanceVec);
	}
}
