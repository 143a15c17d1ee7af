/*
 * Counts balls that reach this object and steps through a sequence of credit objects. Each ball
 * hit, by trigger or by collision, bumps counter, spawns the explosion prefab at the ball's pose
 * and removes the ball through Ball.DestroyBall. Only the collision path then calls drawText,
 * which shows or hides entries of credits for the new counter value.
 */
using UnityEngine;
using System.Collections.Generic;

public class Credits : MonoBehaviour {

    public List<GameObject> credits;
    public GameObject explosion;
    /// <summary>
    /// Starts at -1, so the first counted hit makes it 0, which drawText ignores; a second counted
    /// hit makes it 1 and shows credits[0].
    /// </summary>
    private int counter = -1;
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "ball")
        {
           
            counter++;
            Instantiate(explosion, other.transform.position, other.transform.rotation);
            other.gameObject.GetComponent<Ball>().DestroyBall();
        }
    }
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "ball")
        {
            counter++;
            Instantiate(explosion, collision.transform.position, collision.transform.rotation);
            Debug.Log(counter);
            collision.gameObject.GetComponent<Ball>().DestroyBall();
            drawText();
        }
    }
    /// <summary>
    /// Each counter value from 1 to 21 turns on the next entry, and some values first hide the
    /// entries already shown, so the credits clear page by page; values outside 1 to 21 change
    /// nothing.
    /// </summary>
    void drawText()
    {
        switch (counter)
        {
            case 1: credits[0].SetActive(true);break;
            case 2: credits[1].SetActive(true);break;
            // The third step replaces the first page: credits[0] and credits[1] go off before
            // credits[2] comes on.
            case 3: credits[0].SetActive(false);
                    credits[1].SetActive(false);
                    credits[2].SetActive(true);break;
            case 4: credits[3].SetActive(true);break;
            case 5: credits[4].SetActive(true);break;
            case 6: credits[5].SetActive(true);break;
            case 7: credits[6].SetActive(true);break;
            // Steps 8 and 9 jump to indices 20 and 21, so the list needs at least 22 entries.
            case 8: credits[20].SetActive(true);break;
            case 9: credits[21].SetActive(true);break;
            case 10: credits[2].SetActive(false); 
                     credits[3].SetActive(false);
                     credits[4].SetActive(false);
                     credits[5].SetActive(false);
                     credits[6].SetActive(false);
                     credits[20].SetActive(false);
                     credits[21].SetActive(false);
                     credits[7].SetActive(true);break;
            case 11: credits[8].SetActive(true); break;
            case 12: credits[9].SetActive(true); break;
            case 13: credits[10].SetActive(true); break;
            case 14: credits[7].SetActive(false);
                     credits[8].SetActive(false);
                     credits[9].SetActive(false);
                     credits[10].SetActive(false);
                     credits[11].SetActive(true); break;
                     case 15: credits[12].SetActive(true); break;
                     case 16: credits[11].SetActive(false);
                              credits[12].SetActive(false);
                              credits[13].SetActive(true); break;
            case 17: credits[15].SetActive(true); break;
            case 18: credits[16].SetActive(true); break;
            case 19: credits[13].SetActive(false);
                     credits[15].SetActive(false);
                     credits[16].SetActive(false);
                     credits[17].SetActive(true); break;
            case 20: credits[18].SetActive(true); break;
            case 21: credits[17].SetActive(false);
                     credits[18].SetActive(false);
                     credits[19].SetActive(true); break;
        }
    }
}
