/*
 * Drives the in-level HUD and menus. Start spawns the character prefab chosen by the "Player"
 * preference, opens the life panel (which freezes time) and schedules PlayerStatus one second
 * later. Each frame, Update turns the left, right and noMove flags set by the on-screen buttons
 * into the Player's horizontalMove. It also mirrors the "Sound" preference onto four audio
 * sources, shows one heart per point of Player.life and writes the "Fruits" count into two labels.
 * Pause, Close, Resume, Restart and MainMenu switch panels and Time.timeScale, and buyleft trades
 * 100 fruits for two lives capped at nine.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameMenu : MonoBehaviour
{
    /// <summary>
    /// These movement flags are written by Left, Right and NoMove. Update checks right first, then
    /// left, then noMove, so right wins if both right and left are set.
    /// </summary>
    public bool right;
    public bool left;
    public bool noMove = true;
    /// <summary>
    /// This flag lets GameOver call ShowAd only once per scene load; Start resets it to true.
    /// </summary>
    public bool canshow = true;
    public GameObject heart1;
    public GameObject heart2;
    public GameObject heart3;
    public GameObject heart4;
    public GameObject heart5;
    public GameObject heart6;
    public GameObject heart7;
    public GameObject heart8;
    public GameObject heart9;
    public Text fruitsMenu;
    public Text fruitsGameOver;
    public GameObject pauseMenu;
    public GameObject gameOverMenu;
    public GameObject player1;
    public GameObject player2;
    public GameObject player3;
    public GameObject player4;
    public AudioSource background;
    public AudioSource fruits;
    public AudioSource click;
    public AudioSource jumping;
    /// <summary>
    /// This flag gates the missing-player check in Update. It is set only by PlayerStatus, through
    /// the delayed Invoke in Start.
    /// </summary>
    public bool playerJoined;

    public GameObject noleftpanel;
    public GameObject nocoinpanel;

    void Start()
    {
        canshow = true;
        // Each branch reads "Player" with a default of 1, so a fresh install spawns player1. A
        // stored value outside 1–4 spawns no character.
        if (PlayerPrefs.GetInt("Player", 1) == 1)
        {
            Instantiate(player1);
        }
        else if (PlayerPrefs.GetInt("Player", 1) == 2)
        {
            Instantiate(player2);
        }
        else if (PlayerPrefs.GetInt("Player", 1) == 3)
        {
            Instantiate(player3);
        }
        else if (PlayerPrefs.GetInt("Player", 1) == 4)
        {
            Instantiate(player4);
        }

        // shownoleft sets Time.timeScale to 0, and Invoke runs on scaled time. The one-second
        // PlayerStatus call below therefore waits until a button restores the time scale.
        shownoleft(); //载入进来直接提示血弹出框

        Invoke("PlayerStatus", 1f);
    }

    void Update()
    {
        // After playerJoined is set, a destroyed player (Player.Die destroys itself after one
        // second) sends every later frame to GameOver. The early return skips the rest of Update,
        // which looks the player up again.
        if (playerJoined == true && GameObject.FindGameObjectWithTag("Player") == null)
        {
            Debug.Log("dada");
            GameOver();
            return;
        }

        // If none of the three flags is set, horizontalMove keeps whatever value it last had.
        if (right)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().horizontalMove = 1f;
        }
        else if (left)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().horizontalMove = -1f;
        }
        else if (noMove)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().horizontalMove = 0f;
        }

        // Any "Sound" value other than 1 mutes all four sources. The check runs every frame, so a
        // change stored elsewhere applies on the next frame.
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            background.mute = false;
            click.mute = false;
            fruits.mute = false;
            jumping.mute = false;
        }
        else
        {
            background.mute = true;
            click.mute = true;
            fruits.mute = true;
            jumping.mute = true;
        }

        // Hearts 1 to life are shown and the rest hidden. For example, life 4 turns on
        // heart1–heart4 and turns off heart5–heart9. Any value outside 1–9, including 0 or a
        // negative count, hides every heart.
        if (GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().life == 1)
        {
            heart1.SetActive(true);
            heart2.SetActive(false);
            heart3.SetActive(false);
            heart4.SetActive(false);
            heart5.SetActive(false);
            heart6.SetActive(false);
            heart7.SetActive(false);
            heart8.SetActive(false);
            heart9.SetActive(false);
        }
        else if (GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().life == 2)
        {
            heart1.SetActive(true);
            heart2.SetActive(true);
            heart3.SetActive(false);
            heart4.SetActive(false);
            heart5.SetActive(false);
            heart6.SetActive(false);
            heart7.SetActive(false);
            heart8.SetActive(false);
            heart9.SetActive(false);
        }
        else if (GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().life == 3)
        {
            heart1.SetActive(true);
            heart2.SetActive(true);
            heart3.SetActive(true);
            heart4.SetActive(false);
            heart5.SetActive(false);
            heart6.SetActive(false);
            heart7.SetActive(false);
            heart8.SetActive(false);
            heart9.SetActive(false);
        }
        else if (GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().life == 4)
        {
            heart1.SetActive(true);
            heart2.SetActive(true);
            heart3.SetActive(true);
            heart4.SetActive(true);
            heart5.SetActive(false);
            heart6.SetActive(false);
            heart7.SetActive(false);
            heart8.SetActive(false);
            heart9.SetActive(false);
        }
        else if (GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().life == 5)
        {
            heart1.SetActive(true);
            heart2.SetActive(true);
            heart3.SetActive(true);
            heart4.SetActive(true);
            heart5.SetActive(true);
            heart6.SetActive(false);
            heart7.SetActive(false);
            heart8.SetActive(false);
            heart9.SetActive(false);
        }
        else if (GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().life == 6)
        {
            heart1.SetActive(true);
            heart2.SetActive(true);
            heart3.SetActive(true);
            heart4.SetActive(true);
            heart5.SetActive(true);
            heart6.SetActive(true);
            heart7.SetActive(false);
            heart8.SetActive(false);
            heart9.SetActive(false);
        }
        else if (GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().life == 7)
        {
            heart1.SetActive(true);
            heart2.SetActive(true);
            heart3.SetActive(true);
            heart4.SetActive(true);
            heart5.SetActive(true);
            heart6.SetActive(true);
            heart7.SetActive(true);
            heart8.SetActive(false);
            heart9.SetActive(false);
        }
        else if (GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().life == 8)
        {
            heart1.SetActive(true);
            heart2.SetActive(true);
            heart3.SetActive(true);
            heart4.SetActive(true);
            heart5.SetActive(true);
            heart6.SetActive(true);
            heart7.SetActive(true);
            heart8.SetActive(true);
            heart9.SetActive(false);
        }
        else if (GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().life == 9)
        {
            heart1.SetActive(true);
            heart2.SetActive(true);
            heart3.SetActive(true);
            heart4.SetActive(true);
            heart5.SetActive(true);
            heart6.SetActive(true);
            heart7.SetActive(true);
            heart8.SetActive(true);
            heart9.SetActive(true);
        }
        else
        {
            heart1.SetActive(false);
            heart2.SetActive(false);
            heart3.SetActive(false);
            heart4.SetActive(false);
            heart5.SetActive(false);
            heart6.SetActive(false);
            heart7.SetActive(false);
            heart8.SetActive(false);
            heart9.SetActive(false);
        }

        // A missing "Fruits" key reads as 1, so both labels show ": 1" before any fruit count is
        // stored.
        fruitsGameOver.text = ": " + PlayerPrefs.GetInt("Fruits", 1).ToString();
        fruitsMenu.text = ": " + PlayerPrefs.GetInt("Fruits", 1).ToString();
    }

    /// <summary>
    /// Opens the life-refill panel and pauses the game by setting Time.timeScale to 0. It is called
    /// from Start and from Player.Hit when life drops to 1. Random.Range with int bounds excludes
    /// the upper bound, so variant is 1 or 2 and exactly one of child 1 and child 2 is shown; child
    /// 0 is left as it is.
    /// </summary>
    public void shownoleft() //加血弹出框
    {
        UIData._Instance.ShowAd("main");
        click.Play();
        Time.timeScale = 0;

        noleftpanel.SetActive(true);
        int variant = UnityEngine.Random.Range(1, 3);
        if (variant == 1)
        {
            noleftpanel.transform.GetChild(1).gameObject.SetActive(true);
            noleftpanel.transform.GetChild(2).gameObject.SetActive(false);
        }
        else if (variant == 2)
        {
            noleftpanel.transform.GetChild(1).gameObject.SetActive(false);
            noleftpanel.transform.GetChild(2).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Makes the same random choice between child 1 and child 2 as shownoleft, for the no-fruit
    /// panel. It leaves Time.timeScale unchanged, so a game already frozen by the life panel stays
    /// frozen.
    /// </summary>
    public void shownocoin() //弹出无金币弹出层
    {
        UIData._Instance.ShowAd("main");
        click.Play();
        nocoinpanel.SetActive(true);

        int variant = UnityEngine.Random.Range(1, 3);
        if (variant == 1)
        {
            nocoinpanel.transform.GetChild(1).gameObject.SetActive(true);
            nocoinpanel.transform.GetChild(2).gameObject.SetActive(false);
        }
        else if (variant == 2)
        {
            nocoinpanel.transform.GetChild(1).gameObject.SetActive(false);
            nocoinpanel.transform.GetChild(2).gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Left, Right and NoMove each set exactly one flag, so a press replaces the previous direction
    /// rather than combining with it.
    /// </summary>
    public void Left()
    {
        left = true;
        right = false;
        noMove = false;
    }

    public void Right()
    {
        left = false;
        right = true;
        noMove = false;
    }

    /// <summary>
    /// Only requests the jump. Player.FixedUpdate passes jump to the controller and clears it on
    /// the next physics step.
    /// </summary>
    public void Jump()
    {
        jumping.Play();
        GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().jump = true;
        GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>().SetBool("jump", true);
    }

    public void NoMove()
    {
        left = false;
        right = false;
        noMove = true;
    }

    /// <summary>
    /// Freezes time and shows the pause panel, hiding the game-over panel in case it was open.
    /// </summary>
    public void Pause()
    {
        click.Play();
        Time.timeScale = 0;
        pauseMenu.SetActive(true);
        gameOverMenu.SetActive(false);
        UIData._Instance.ShowAd("show");
    }

    /// <summary>
    /// Shows the game-over panel without touching Time.timeScale. Update calls this every frame
    /// once the player is gone, and canshow limits the ShowAd call to the first of those frames.
    /// </summary>
    public void GameOver()
    {
        if (canshow == true)
        {
            UIData._Instance.ShowAd("show");
            canshow = false;
        }
        pauseMenu.SetActive(false);
        gameOverMenu.SetActive(true);
    }

    /// <summary>
    /// Restores normal time and hides the pause and game-over menus. It leaves noleftpanel and
    /// nocoinpanel as they are.
    /// </summary>
    public void Close()
    {
        click.Play();
        Time.timeScale = 1;
        pauseMenu.SetActive(false);
        gameOverMenu.SetActive(false);
    }

    /// <summary>
    /// Hides both menus by delegating to Close.
    /// </summary>
    public void Resume()
    {
        click.Play();
        Time.timeScale = 1;
        Close();

    }

    /// <summary>
    /// Time.timeScale is static and survives scene loads, so it is reset to 1 before the current
    /// scene is reloaded by build index. Without this, a restart from the pause menu would start
    /// frozen.
    /// </summary>
    public void Restart()
    {
        click.Play();
        Time.timeScale = 1;
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Applies the same time-scale reset, then loads build index 0.
    /// </summary>
    public void MainMenu()
    {
        click.Play();
        Time.timeScale = 1;
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

    public void FruitsTaken()
    {
        fruits.Play();
    }

    /// <summary>
    /// Called by the delayed Invoke in Start. From then on, a missing player counts as game over.
    /// </summary>
    public void PlayerStatus()
    {
        playerJoined = true;
    }

    /// <summary>
    /// Spends 100 fruits for two lives capped at 9, then closes the life panel and resumes time.
    /// For example, with 250 fruits and life 8, fruits become 150 and life 10 is clamped to 9. With
    /// fewer than 100 fruits, the no-fruit panel opens on top and time stays frozen.
    /// </summary>
    public void buyleft()
    {
        click.Play();

        if (PlayerPrefs.GetInt("Fruits",1) >= 100)
        {
            int num = PlayerPrefs.GetInt("Fruits", 1);
            num -= 100;
            PlayerPrefs.SetInt("Fruits", num);
            int life = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().life;
            print("当前血量======" + life);
            life += 2;
            if (life <= 9)
            {
                GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().life = life;
            }
            else
            {
                GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().life = 9;
            }
            print("增加后血量======" + GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().life);

            noleftpanel.SetActive(false);
            Time.timeScale = 1;
        }
            else
            {
                shownocoin();
            }
    }

    /// <summary>
    /// Only restores Time.timeScale and leaves every panel as it is.
    /// </summary>
    public void close()
    {
        Time.timeScale = 1;
    }

    //观看视频加血
    public void viewleft()
    {
        // viewstate and viewnode are set on the UIData instance before ShowAdXX, so both are in
        // place when it runs. viewcoin does the same with state 3 and the no-fruit panel.
        UIData._Instance.viewstate = 4;
        UIData._Instance.viewnode = noleftpanel;
        UIData._Instance.ShowAdXX();
    }

    //观看视频加金币
    public void viewcoin()
    {
        UIData._Instance.viewstate = 3;
        UIData._Instance.viewnode = nocoinpanel;
        UIData._Instance.ShowAdXX();
    }
}
