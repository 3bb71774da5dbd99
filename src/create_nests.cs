/*
 * Puts a nest under each child of trees and sometimes spawns a dove at that nest, as a child of
 * this object.
 */
using UnityEngine;

public class create_nests : MonoBehaviour
{
    public GameObject trees;
    public GameObject birdNest;
    public GameObject dove;
    public int doveCount; 


    private void Start(){
        int totalCount = trees.transform.childCount;
        foreach (Transform tree in trees.transform)
        {
            GameObject curNest = Instantiate(birdNest, tree, false);
            // The chance is doveCount divided by the tree count: 50 trees and doveCount 10 give
            // each tree 20%, about 10 doves in all.
            if(Random.Range(0f, totalCount) < doveCount)
                Instantiate(dove, curNest.transform.position, curNest.transform.rotation, this.transform);
        }

    }

    // Update is called once per frame
    void Update(){
        
    }
}
