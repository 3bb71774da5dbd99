/*
 * Moves the object along its own axes at constant editor-set speeds per second. These speeds allow
 * a wider range of plus or minus one hundred.
 */
using UnityEngine;

public class LowPolyVegetation_CameraControl : MonoBehaviour {
	[Range (-100.0F, 100.0F)] public float cameraMoveSpeed_x;
	[Range (-100.0F, 100.0F)] public float cameraMoveSpeed_y;
	[Range (-100.0F, 100.0F)] public float cameraMoveSpeed_z;
    // Update is called once per frame
	void Update () {
		gameObject.transform.Translate (cameraMoveSpeed_x * Time.deltaTime, cameraMoveSpeed_y * Time.deltaTime, cameraMoveSpeed_z * Time.deltaTime);
	}
}
