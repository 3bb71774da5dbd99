using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
    
    private GameObject player;
    // Start is called before the first frame update
    
    void Start()
    {
        // Looked up once, by name. If nothing is called "Player" at start, this object never
        // moves.
        player = GameObject.Find("Player");
    }

    // Update is called once per frame
    void Update()
    {

        if(player is object){
            // Stays 115 units below the player on y and matches x and z.
            this.transform.position =    new Vector3(player.transform.position.x, player.transform.position.y - 115, player.transform.position.z);
        }
        
        
        
    }
}
