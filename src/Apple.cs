/*
 * Fruit pickup that, when the player enters its trigger, adds one to the saved fruit count, tells
 * the game menu, plays the collected animation and removes itself.
 */
using UnityEngine;

public class Apple : MonoBehaviour
{
    public Animator animator;
    public bool once;
    // Start is called before the first frame update
    void Start()
    {
        animator = gameObject.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {

        Debug.Log("knaknaks");
        if (other.gameObject.tag == "Player")
        {
            if (!once)
            {
                // A missing count starts at 1, so the first pickup ever stores 2.
                int newfruitscore = PlayerPrefs.GetInt("Fruits", 1);
                newfruitscore = newfruitscore + 1;
                PlayerPrefs.SetInt("Fruits", newfruitscore);

                GameObject.FindGameObjectWithTag("GameMenuManager").GetComponent<GameMenu>().FruitsTaken();

                animator.SetBool("collected",true);
                Destroy(gameObject,0.5f);
                // once blocks further pickups during the 0.5 second wait before destruction.
                once = true;
            }

            
        }
    }
}
