/*
 * Marks a level chunk; its instantiator field is the spawn point SceneManager reads for the next
 * chunk.
 */
using UnityEngine;

public class Scene : MonoBehaviour
{
    public GameObject instantiator;

    void Start()
    {
    }

    void Update()
    {
    }
}
