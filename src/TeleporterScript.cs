/*
 * Through IAct's doAction, moves the assigned player object to the target point, lifted two units
 * up so it lands above it.
 */
using UnityEngine;

public class TeleporterScript : MonoBehaviour, IAct
{

	public Transform TeleportTarget;
	public GameObject TeleportPlayer;

	public void doAction()
	{
		TeleportPlayer.transform.position = TeleportTarget.transform.position + new Vector3(0, 2, 0);
	}

	public void doEntry() { }
	public void doExit() { }
}
