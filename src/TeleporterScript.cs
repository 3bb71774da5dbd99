using UnityEngine;

public class TeleporterScript : MonoBehaviour, IAct
{

	public Transform TeleportTarget;
	public GameObject TeleportPlayer;

	/// <summary>
	/// Places the player 2 units above the target so it does not land inside the target's geometry.
	/// </summary>
	public void doAction()
	{
		float x = TeleportTarget.transform.position.x;
		float y = TeleportTarget.transform.position.y;
		float z = TeleportTarget.transform.position.z;
		Vector3 t = new Vector3(x, y, z);
		t.y = y + 2;
		TeleportPlayer.transform.position = t;
	}

	public void doEntry() { }
	public void doExit() { }
}
