/*
 * Drifts the object along its local x and z axes at editor-set speeds per second, never
 * vertically.
 */
using UnityEngine;

public class LowPolyRocks_CloudsControl : MonoBehaviour {
	[Range (-10.0F, 10.0F)] public float cloudsMoveSpeed_x;
	[Range (-10.0F, 10.0F)] public float cloudsMoveSpeed_z;

	// Update is called once per frame
	void Update () {
		gameObject.transform.Translate (cloudsMoveSpeed_x * Time.deltaTime, 0.0F, cloudsMoveSpeed_z * Time.deltaTime);
	}
}
