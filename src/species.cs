/*
 * Holds an animal's species tag, multiplier and base score as Inspector-set fields.
 */
using UnityEngine;

public class species: MonoBehaviour
{
	public int speciesTag;
	public float multiplier;
	public int baseScore;
}
