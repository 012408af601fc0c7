/*
 * Drives an enemy in one of four modes chosen by the inspector flags, checked in the order flying,
 * running, static, staticRunning. Start schedules the repeating timer for that mode. Update moves
 * the moving modes sideways by speed times direction, and the timers flip direction, pause and
 * fire bullets. A player touching the body is hurt, and Die removes the enemy after it falls.
 * Contact switches off collisions between physics layers 9 and 10 for every object for a second,
 * and EnemyKill changes the same setting.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public float direction = 1; // toward right
    public bool flyingEnemy;
    public bool runningEnemy;
    public bool staticEnemy;
    public bool staticRunningEnemy;
    public bool hasStarted;


    public float runningDirectionChangerTime;
    public float speed;
    public float speedCarrier;
    public float startRunningTime;
    public float waitTime;
    public float afterWaitRunningTime;

    public GameObject bulletInstantiator;
    public GameObject bullet1;
    public GameObject bullet2;
    public bool timeUp;
    
    
    private Animator animator;
    private bool die;
    // Start is called before the first frame update
    void Start()
    {
        animator = gameObject.GetComponent<Animator>();
        if (flyingEnemy)
        {

            // Flips direction every runningDirectionChangerTime seconds, starting after one
            // interval, so the enemy paces back and forth.
            InvokeRepeating("DirectionChanger", runningDirectionChangerTime, runningDirectionChangerTime);//时间到则调用方向转换
        }
        else if(runningEnemy)
        {
            InvokeRepeating("DirectionChanger", runningDirectionChangerTime, runningDirectionChangerTime);//时间到则调用方向转换
        }
        else if (staticEnemy)
        {
            // Static enemies attack at once and then every 2 seconds.
            InvokeRepeating("StaticStartShooting", 0, 2f);
        }
        else if (staticRunningEnemy)
        {
            // The first turn and pause comes after startRunningTime, then one every
            // afterWaitRunningTime seconds.
            InvokeRepeating("DirectionChangerStatiCRunning", startRunningTime, afterWaitRunningTime);
        }
    }

    // Update is called once per frame
    void Update()
    {


        //Enemy1 (Bird) & Enemy2(Running Enemy)
        if (flyingEnemy)
        {
            transform.Translate(Vector2.right * speed * direction * Time.deltaTime);
        }
        else if (runningEnemy)
        {
            transform.Translate(Vector2.right * speed * direction * Time.deltaTime);
        }
        else if (!staticEnemy)   //running static enemy
            if (staticRunningEnemy)
            {
                transform.Translate(Vector2.right * speed * direction * Time.deltaTime);
            }
    }

    public void DirectionChanger()//方向转换
    {
        direction *= -1;
        // Negating the x scale mirrors the sprite so it faces the new direction.
        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);//反向
    }
    public void DirectionChangerStatiCRunning()//方向转换
    {
        direction *= -1;
        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);//反向

        // Speed is held in speedCarrier while stopped; StartMoving restores it after waitTime, and
        // a shot follows 0.5 seconds after the turn.
        speedCarrier = speed;
        speed = 0;

        animator.SetFloat("speed",0);

        Invoke("StartMoving",waitTime);
        Invoke("Shoot",0.5f);
    }
    public void StartMoving()
    {
        speed = speedCarrier;
        animator.SetFloat("speed",1);
    }

    public void StaticStartShooting()
    {
        animator.SetBool("attack", true);
        Invoke("StaticStopShooting", 0.5f);
        // The shot fires at 0.4 seconds, just before the attack animation is switched off at 0.5.
        Invoke("Shoot",0.4f);
    }
    public void StaticStopShooting()//静态射击
    {
        animator.SetBool("attack", false);

    }

    public void Shoot()
    {
        if (staticEnemy)
        {
            // dir is written on the template before Instantiate, so the new bullet copies the
            // enemy's current direction.
            bullet1.GetComponent<Bullet>().dir = direction;//静态的子弹的方向
            Instantiate(bullet1, bulletInstantiator.transform.position, bulletInstantiator.transform.rotation);//在子弹发射器的位置旋转


        }
        else if (staticRunningEnemy)
        {
            bullet2.GetComponent<Bullet>().dir = direction;//动态的
            GameObject shot = Instantiate(bullet2, bulletInstantiator.transform.position, gameObject.transform.rotation);
            shot.transform.localScale = new Vector3(shot.transform.localScale.x * direction, shot.transform.localScale.y, shot.transform.localScale.z);
        }

    }


    public void RestartCollision()
    {
        Physics2D.IgnoreLayerCollision(9, 10, false);
        timeUp = false;
    }

    public void Die()
    {
        speed = 0;
        die = true;
        animator.SetBool("hit", true);
        Invoke("DieAfter", 0.2f);
    }

    public void DieAfter()
    {
        // After the 0.2 second hit animation, the collider is switched off and gravity is on, so
        // the body falls through the level until it is destroyed 4 seconds later.
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        gameObject.GetComponent<Rigidbody2D>().gravityScale = 1;
        Destroy(gameObject, 4);
    }


    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            if (!die)
            {
            if (!timeUp)
            {

                // Switching off layer 9 and 10 collisions lets the player pass through; timeUp
                // blocks further hits until RestartCollision runs one second later.
                Physics2D.IgnoreLayerCollision(9, 10);
                timeUp = true;
                animator.SetBool("destroy", true);
                Invoke("RestartCollision", 1);


                other.gameObject.GetComponent<Player>().Hit();
            }
                
            }
            else
            {
                // A dead enemy still touched by the player switches the layer collision off, and
                // nothing here schedules turning it back on.
                Physics2D.IgnoreLayerCollision(9, 10);
            }
            
        }
    }
}
