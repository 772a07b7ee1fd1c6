/*
 * Turns the object with the mouse
 */
using UnityEngine;

/// <summary>
/// Static, so one value serves every MouseLook; zero until set.
/// </summary>
public class MouseLook : MonoBehaviour {

	public static float sensitivityX;
	public static float sensitivityY;

	// Update is called once per frame
	void Update () {
		// mouse up turns the view up
		transform.Rotate(-Input.GetAxis("Mouse Y") * sensitivityY, Input.GetAxis("Mouse X") * sensitivityX, 0);
	}
}
