/*
 * Rotates the object each frame about its x and y axes by editor-set degrees per second, never
 * about z.
 */
using UnityEngine;

public class LowPolyVegetation_SunControl : MonoBehaviour {
	[Range (-10.0F, 10.0F)] public float sunRotationSpeed_x;
	[Range (-10.0F, 10.0F)] public float sunRotationSpeed_y;

	// Update is called once per frame
	void Update () {
		gameObject.transform.Rotate (sunRotationSpeed_x * Time.deltaTime, sunRotationSpeed_y * Time.deltaTime, 0.0f);
	}
}
