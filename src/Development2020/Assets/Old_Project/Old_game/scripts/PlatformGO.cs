using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlatformGO : MonoBehaviour {

private int lastIndex;

    public GameObject[] platformPrefab;

    public GameObject InstancePosition;

	// Use this for initialization
	void Start () {

	StartCoroutine(SpawnWaves());
		
	}


    public bool canSpawnWaves = true;
    public int platformCount;
    public float spawnWait;

    IEnumerator SpawnWaves()
    {

      
        // Repeats whole batches of platformCount spawns until canSpawnWaves is cleared. A
        // platformCount of zero or less never spawns anything.
        while (canSpawnWaves && platformCount > 0)
        {


            for (int i = 0; i < platformCount; i++)
            {
                int r=0;
                // Rerolls so that no prefab spawns twice in a row when there is more than one.
                // lastIndex starts at 0, so the first pick then also skips index 0.
                do {
                //Generate random index from 0 to objects length-1
                r = Random.Range(0, platformPrefab.Length);

            }

            //loop while the generated number is equal to the last one
   
            while(r == lastIndex && platformPrefab.Length > 1);

            //Assigning the generated value to the lastValue variable
            lastIndex = r;



                Quaternion spawnRotation = Quaternion.identity;
                 GameObject.Instantiate(platformPrefab[r], InstancePosition.transform.position, spawnRotation);





                yield return new WaitForSeconds(spawnWait);





            }

        }

     

    }

}
