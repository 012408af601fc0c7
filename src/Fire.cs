/*
 * Flame trap that switches on and off every 3 seconds, with the first switch at 3 seconds, and
 * hurts the player who touches or stands in it while it is on.
 */
using UnityEngine;

public class Fire : MonoBehaviour
{
    public bool on;
    public bool once;
    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("OnChange",3,3);
    }

    // Update is called once per frame
    void Update()
    {
        // The animator's on state follows the flag every frame.
        if (on)
            gameObject.GetComponent<Animator>().SetBool("on", true);
        else
            gameObject.GetComponent<Animator>().SetBool("on", false);
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (on && other.gameObject.tag == "Player" && !once)
        {
            other.gameObject.GetComponent<Player>().Hit();
            once = true;
            // once blocks repeat hits for 1 second after a touch and 2 seconds during a stay. A
            // player standing in the flame is hit at contact, a second later, and then every 2
            // seconds.
            Invoke("OnceChange",1);
        }
    }

    void OnCollisionStay2D(Collision2D other)
    {
        if (on && other.gameObject.tag == "Player" && !once)
        {
            other.gameObject.GetComponent<Player>().Hit();
            once = true;
            Invoke("OnceChange",2);
        }
    }

    public void OnceChange()
    {
        once = false;
    }
    public void OnChange()
    {
        if (on)
        {
            on = false;
        }
        else
            on = true;
    }
}
