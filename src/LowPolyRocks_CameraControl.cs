/*
 * Slides the object each frame along its own local axes at editor-set speeds in units per second.
 */
using UnityEngine;

public class LowPolyRocks_CameraControl : MonoBehaviour {
	[Range (-10.0F, 10.0F)] public float cameraMoveSpeed_x;
	[Range (-10.0F, 10.0F)] public float cameraMoveSpeed_y;
	[Range (-10.0F, 10.0F)] public float cameraMoveSpeed_z;
	// Update is called once per frame
	void Update () {
		// The speeds can be negative, so -2 on z moves the object backwards two units each second.
		gameObject.transform.Translate (cameraMoveSpeed_x * Time.deltaTime, cameraMoveSpeed_y * Time.deltaTime, cameraMoveSpeed_z * Time.deltaTime);
	}
}
