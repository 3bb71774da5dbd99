/*
 * Flickers a light by sampling Perlin noise along time and mapping the result between the minimum
 * and maximum intensity.
 */
using UnityEngine;

public class LowPolyRocks_FireLightControl : MonoBehaviour {

	[Range (0.0F, 8.0F)] public float minIntensity = 1.5F;
	[Range (0.0F, 8.0F)] public float maxIntensity = 2.5F;
	
	private Light fireLight;
	private float randomValue;

	void Start ()
	{
		fireLight = this.GetComponent<Light> ();
		// A random row of the noise field gives each instance its own flicker pattern.
		randomValue = Random.Range (0.0F, 65000.0F);
	}

	void Update () {
		float noise = Mathf.PerlinNoise (randomValue, Time.time);
		fireLight.intensity = Mathf.Lerp (minIntensity, maxIntensity, noise);
	}
}
