/*
 * Stomp zone: the first time the player hits this collider, the player is bounced up and the
 * parent Enemy is told to die.
 */
using UnityEngine;

public class EnemyKill : MonoBehaviour
{
    public bool timeUp;
    private bool once = true;  //each right enemy can be killled by per collision
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void RestartCollision()
    {
        Physics2D.IgnoreLayerCollision(9, 10, false);
        timeUp = false;
    }
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Player" && once)//Player killed the enemys
        {
            if (!timeUp)
            {
                // An upward impulse of 15 throws the player clear of the enemy.
                other.gameObject.GetComponent<Rigidbody2D>().AddForce (new Vector2(0f, 15f), ForceMode2D.Impulse);
                gameObject.GetComponentInParent<Enemy>().Die();
                // Switching off this collider and clearing once stop a second contact from killing
                // again.
                gameObject.GetComponent<BoxCollider2D>().enabled = false;
                once = false;

                timeUp = true;
                // One second later, collisions between layers 9 and 10 are turned back on and
                // timeUp is cleared.
                Invoke("RestartCollision", 1);
            }
        }
    }
}
