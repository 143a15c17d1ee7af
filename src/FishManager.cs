/*
 * Every time seconds, spawns a random prefab from fishes at this object's x. Its y is offset by a
 * value from minHeight up to but not including maxHeight, and it keeps the prefab's own z.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishManager : MonoBehaviour {
    public List<GameObject> fishes;

    private float timer;
    public int time = 10;

    public int maxHeight=800;
    public int minHeight=-200;
    private int randomIndex;
    private int randomHeight;
    void Start () {
        
    }
    void Update () {
        RandomInstanciate ();
    }

    void RandomInstanciate(){
        timer += Time.deltaTime;
        randomIndex=Random.Range (0, fishes.Count);
        randomHeight = Random.Range(minHeight, maxHeight);
        if (timer >= time) {
            Instantiate(fishes [randomIndex], new Vector3(this.transform.position.x,this.transform.position.y + randomHeight,fishes[randomIndex].transform.position.z), Quaternion.Euler (Vector3.zero));
            // Resetting to zero, rather than subtracting time, drops whatever the last frame
            // overshot.
            timer = 0;
            randomIndex=0;
        }

    }
}
