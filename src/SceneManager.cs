/*
 * Builds an endless level out of chunk prefabs. Start spawns scene1 and picks the next chunk.
 * Change, called from a SceneChange trigger, spawns that chunk at the instantiator transform and
 * picks another. DestroyPreviousScene, called from a SceneDestroy trigger, removes the chunk that
 * was found by the "Scene" tag when Change ran. Picks come from scene2–scene9 and never repeat the
 * previous pick, which is kept in the "Random" preference and so carries over between sessions.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour
{
    public GameObject scene1;
    public GameObject scene2;
    public GameObject scene3;
    public GameObject scene4;
    public GameObject scene5;
    public GameObject scene6;
    public GameObject scene7;
    public GameObject scene8;
    public GameObject scene9;
    private int previous;
    private int random;
    public bool change;
    public GameObject currentScene;
    public GameObject nextScene;
    public GameObject previousScene;
    public bool destroyPrevious;
    //复用
    public GameObject instantiator;

    void Start()
    {
        currentScene = scene1;

        Instantiate(currentScene);

        // Random.Range(2, 10) yields 2 to 9, one value per scene2–scene9. A missing "Random" key
        // reads as 2, so scene2 is excluded the first time. For example, with 5 stored, a roll of
        // 5 rerolls, and a roll of 7 selects scene7 and stores 7.
        random = Random.Range(2, 10);
        while (PlayerPrefs.GetInt("Random", 2) == random)
        {
            random = Random.Range(2, 10);
        }
        if (random == 2)
        {
            nextScene = scene2;
        }
        else if (random == 3)
        {
            nextScene = scene3;
        }
        else if (random == 4)
        {
            nextScene = scene4;
        }
        else if (random == 5)
        {
            nextScene = scene5;
        }
        else if (random == 6)
        {
            nextScene = scene6;
        }
        else if (random == 7)
        {
            nextScene = scene7;
        }
        else if (random == 8)
        {
            nextScene = scene8;
        }
        else if (random == 9)
        {
            nextScene = scene9;
        }
        PlayerPrefs.SetInt("Random", random);
    }

    void Update()
    {
    }

    public void Change()
    {
        // This is captured before the new chunk is instantiated, so the lookup cannot return the
        // copy spawned below.
        previousScene = GameObject.FindGameObjectWithTag("Scene");
        Instantiate(nextScene, instantiator.transform.position, instantiator.transform.rotation); //加位置
        currentScene = nextScene;
        random = Random.Range(2, 10);
        while (PlayerPrefs.GetInt("Random", 2) == random)
        {
            random = Random.Range(2, 10);
        }
        if (random == 2)
        {
            nextScene = scene2;
        }
        else if (random == 3)
        {
            nextScene = scene3;
        }
        else if (random == 4)
        {
            nextScene = scene4;
        }
        else if (random == 5)
        {
            nextScene = scene5;
        }
        else if (random == 6)
        {
            nextScene = scene6;
        }
        else if (random == 7)
        {
            nextScene = scene7;
        }
        else if (random == 8)
        {
            nextScene = scene8;
        }
        else if (random == 9)
        {
            nextScene = scene9;
        }
        PlayerPrefs.SetInt("Random", random);
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame. The instantiator lookup therefore waits one
    /// second of scaled time, so FindGameObjectWithTag no longer sees the removed chunk.
    /// </summary>
    public void DestroyPreviousScene() //销毁前一个场景
    {
        Destroy(previousScene);
        Invoke("ChooseInstantiator", 1f);
    }

    public void ChooseInstantiator()
    {
        instantiator = GameObject.FindGameObjectWithTag("Scene").GetComponent<Scene>().instantiator;
    }
}
