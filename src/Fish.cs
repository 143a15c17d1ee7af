/*
 * Moves a fish sideways at a speed drawn once between speedMin and speedMax, rightward unless
 * isLeft is set, and destroys it once its world x passes 1500 or -1500 in that direction.
 */
using UnityEngine;

public class Fish : MonoBehaviour {
    public bool isLeft;
    public bool isFugu;

    private float speed;

    public float speedMin = 100;
    public float speedMax = 500;
    void Start () {
        speed = Random.Range (speedMin, speedMax);
        // Fugu keep their authored scale; other fish get a random uniform x and y scale between
        // 0.3 and 1.
        if (!isFugu) {
            float scale = Random.Range (0.3f, 1f);
            this.transform.localScale = new Vector3 (scale, scale, 1);
        }
    }
    void Update () {
        if (!isLeft) {
            this.transform.Translate (Vector3.right * Time.deltaTime * speed );
            if (this.transform.position.x > 1500) {
                Destroy (this.gameObject);
            }
        }
        if (isLeft) {
            this.transform.Translate (Vector3.left * Time.deltaTime * speed);
            if (this.transform.position.x < -1500) {
                Destroy (this.gameObject);
            }
        }
    }
}
