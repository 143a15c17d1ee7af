/*
 * Spawns decorative bubbles at irregular intervals, each from a random prefab in bubelList. Each
 * bubble gets a random horizontal position, launch velocity, size and transparency.
 */
using System.Collections.Generic;
using UnityEngine;

public class BubleSpawner : MonoBehaviour
{
    public List<GameObject> bubelList;

    private float elapsedTimeGenerate;
    private float timeGenerate = 1f;

    void Start()
    {

    }

    void Update()
    {
        GenerateBuble();
    }

    void GenerateBuble()
    {
        elapsedTimeGenerate += Time.deltaTime;

        if (elapsedTimeGenerate >= timeGenerate)
        {
            elapsedTimeGenerate = 0;
            // Integer Range excludes the upper bound, so the next gap is 1, 2 or 3 whole seconds.
            timeGenerate = Random.Range(1, 4);
            Vector3 position = gameObject.transform.position;
            position.x = Random.Range(-350, 350);
            Quaternion quaternion = new Quaternion(0, 0, 0, Random.Range(0f, 1f));
            // Requires at least one prefab in bubelList, since an empty list gives no valid index.
            GameObject buble = Instantiate(bubelList[Random.Range(0, bubelList.Count)], position, quaternion);
            buble.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-500, 500), Random.Range(100, 10000));
            // Scale and alpha each fall between 0.1 and 0.5.
            float size = Random.Range(0.1f, 0.5f);
            buble.transform.localScale = new Vector3(size, size, 1);
            buble.GetComponent<SpriteRenderer>().color = new Vector4(1, 1, 1, Random.Range(0.1f, 0.5f));
        }
    }
}
