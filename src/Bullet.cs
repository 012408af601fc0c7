/*
 * Projectile that moves along its right axis at speed times dir. On its first collision it stops
 * and plays its destroy animation, and it calls Hit only if it struck the player. A bullet that
 * hits nothing is removed after 2 seconds.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float speed = 8f;
    public float dir = 1f;
    public bool timeUp;
    private Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        // Stops objects on layer 9 from colliding with each other.
        Physics2D.IgnoreLayerCollision(9, 9);
        animator = gameObject.GetComponent<Animator>();
        Invoke("BulletDestroy", 2);
    }

    // Update is called once per frame
    void Update()
    {
        
        transform.Translate(transform.right * dir * speed * Time.deltaTime);
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            // timeUp makes the first contact the only one that counts; the bullet is removed one
            // second later.
            if (!timeUp)
            {
                speed = 0;
                timeUp = true;
                animator.SetBool("destroy", true);
                Invoke("BulletDestroy", 1);

                other.gameObject.GetComponent<Player>().Hit();
            }
        }
        else
        {
            if (!timeUp)
            {
                speed = 0;
                timeUp = true;
                animator.SetBool("destroy", true);
                Invoke("BulletDestroy", 1);
            }
        }
    }
    
    public void BulletDestroy()
    {
       Destroy(this.gameObject);
    }
}
