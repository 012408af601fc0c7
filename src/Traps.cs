/*
 * Hurts the Player on contact. Either collision callback calls Player.Hit, sets once and clears it
 * two seconds later through OnceChange. A player who stays in contact therefore loses one life
 * every two seconds.
 */
using UnityEngine;

public class Traps : MonoBehaviour
{
    public bool once;

    void Start()
    {
    }

    void Update()
    {
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Player" && once == false)
        {
            other.gameObject.GetComponent<Player>().Hit();  //碰撞
            once = true;
            Invoke("OnceChange", 2f);
        }
    }

    void OnCollisionStay2D(Collision2D other)
    {
        if (other.gameObject.tag == "Player" && once == false)
        {
            other.gameObject.GetComponent<Player>().Hit();
            once = true;   //避免重复触发碰撞
            Invoke("OnceChange", 2f);
        }
    }

    public void OnceChange() //触发碰撞后  延迟2s  可以继续碰撞
    {
        once = false;
    }
}
