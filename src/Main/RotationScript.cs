/*
 * Rotates the object with Left and Right input and turns global 2D gravity to point along the
 * object's local down, keeping its original strength.
 */
using UnityEngine;

public class RotationScript : MonoBehaviour {
	public float RotationSpeed = 1000;

	float gravity;
	InputScript input;

	void Start () {
		gravity = Physics2D.gravity.magnitude;
		input = GetComponent<InputScript> ();
	}

	void Update () {
		if (input.Left) {
			transform.Rotate (0, 0, -RotationSpeed * Time.deltaTime);
		}
		if (input.Right) {
			transform.Rotate (0, 0, RotationSpeed * Time.deltaTime);
		}
		
		// For example, z = 90° gives gravity (g, 0), pointing toward +x.
		float theta = transform.rotation.eulerAngles.z * Mathf.Deg2Rad;
		float x = Mathf.Sin (theta) * gravity;
		float y = -Mathf.Cos (theta) * gravity;
		Physics2D.gravity = new Vector2 (x, y);
	}
}
