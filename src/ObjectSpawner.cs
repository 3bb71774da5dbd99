/*
 * Spawns AnimalCount copies of Animal at random points on the active terrain, one every 0.01
 * seconds. For each point it moves this spawner there and samples the ground height beneath it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectSpawner : MonoBehaviour
{
    public GameObject Animal;
    public int AnimalCount;
    public int AnimalHeight;
    public int minX;
    public int maxX;
    public int minZ;
    public int maxZ;

    void Start()
    {
        StartCoroutine(AnimalSpawn());
    }

    IEnumerator AnimalSpawn()
    {
        for (int counter = 0; counter < AnimalCount; counter++)
        {
            // Integer Random.Range excludes its maximum, so x lies between minX and maxX - 1.
            int x = Random.Range(minX, maxX);
            int y = 1000;
            int z = Random.Range(minZ, maxZ);
            // This overwrites the inspector value, so every animal is placed 2 units above the
            // terrain.
            AnimalHeight = 2;
            bool validLocation = false;
            while (!validLocation)
            {
                transform.position = new Vector3(x, y, z);
                Vector3 posDown = transform.position;
                posDown.y = Terrain.activeTerrain.SampleHeight(transform.position) + AnimalHeight;
                // Any collider within 0.5 units of the point counts as blocked; z then steps by
                // one and the check repeats.
                if (Physics.OverlapSphere(posDown, .5f).Length != 0)
                    z++;

                else
                {
                    Instantiate(Animal, posDown, Quaternion.identity);
                    validLocation = true;
                }
            }
            yield return new WaitForSeconds(0.01f);
        }

       

    }
}
