/*
 * A trigger that, on its first Player contact, makes the "Scene Manager" object spawn the next
 * chunk. once blocks later contacts.
 */
using UnityEngine;

public class SceneChange : MonoBehaviour
{
    public bool once = true;

    void Start()
    {
    }

    void Update()
    {
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            if (once)
            {
                GameObject.Find("Scene Manager").GetComponent<SceneManager>().Change();
                once = false;
            }
        }
    }
}
