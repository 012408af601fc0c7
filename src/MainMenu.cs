/*
 * Runs the title screen. Start compares today's date string with the stored "newday" preference
 * and opens the sign-in panel when they differ. Every frame, Update reflects stored preferences in
 * the UI: sound icons and mute state, the fruit count, the world lock overlay, the
 * selected-character marker and which buy buttons stay visible. Button handlers write those same
 * preferences; "Player" is read by GameMenu to spawn a character, and purchases deduct from
 * "Fruits", opening the no-fruit panel on some shortages.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public GameObject select1;
    public GameObject select2;
    public GameObject select3;
    public GameObject select4;
    public GameObject selected1;
    public GameObject selected2;
    public GameObject selected3;
    public GameObject selected4;
    public GameObject buy1;
    public GameObject buy2;
    public GameObject buy3;
    public Text fruits;
    public GameObject mainMenu;
    public GameObject characterSelectorMenu;
    public GameObject levelSelector;
    public AudioSource background;
    public AudioSource click;
    public GameObject soundOn;
    public GameObject soundOff;
    public GameObject lockedWorld;
    public Text lockedText;

    public GameObject qiandaopanel;

    public bool newday; //是否是新的一天
    public GameObject play3panel;
    public GameObject nocoinpanel;

    void Start()
    {
        // Formatting with colons and then joining the three parts yields an eight-digit
        // year-month-day string. The stored value defaults to "1", so a missing key always counts
        // as a new day.
        string today = System.DateTime.Now.ToString("yyyy:MM:dd");
        string[] dateParts = today.Split(':');
        string day = dateParts[0] + dateParts[1] + dateParts[2];
        print("登录日=====" + day);
        if (PlayerPrefs.GetString("newday","1") != day) //存放最后登录日期   如果登录日期不等于当天日期
        {
            print("新的一天");
            newday = true;
        }
        if (newday)
        {
            print("可签到");
            UIData._Instance.ShowAd("main");
            qiandaopanel.SetActive(true);
        }
    }

    void Update()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            background.mute = false;
            click.mute = false;
            soundOn.SetActive(true);
            soundOff.SetActive(false);
        }
        else
        {
            background.mute = true;
            click.mute = true;
            soundOn.SetActive(false);
            soundOff.SetActive(true);
        }

        fruits.text = ": " + PlayerPrefs.GetInt("Fruits", 1).ToString();

        if (PlayerPrefs.GetInt("World", 0) == 1)
        {
            lockedWorld.SetActive(false);
        }
        else
        {
            lockedWorld.SetActive(true);
        }

        // These four checks are independent ifs, so a stored value outside 1–4 leaves the markers
        // as they were.
        if (PlayerPrefs.GetInt("Player", 1) == 1) //默认为1
        {
            selected1.SetActive(true);
            selected2.SetActive(false);
            selected3.SetActive(false);
            selected4.SetActive(false);
        }
        if (PlayerPrefs.GetInt("Player", 1) == 2)
        {
            selected1.SetActive(false);
            selected2.SetActive(true);
            selected3.SetActive(false);
            selected4.SetActive(false);
        }
        if (PlayerPrefs.GetInt("Player", 1) == 3)
        {
            selected1.SetActive(false);
            selected2.SetActive(false);
            selected3.SetActive(true);
            selected4.SetActive(false);
        }
        if (PlayerPrefs.GetInt("Player", 1) == 4)
        {
            selected1.SetActive(false);
            selected2.SetActive(false);
            selected3.SetActive(false);
            selected4.SetActive(true);
        }

        // buy1 belongs to character 2, buy2 to character 3 and buy3 to character 4. Any stored
        // string other than "bought" keeps the button visible.
        if (PlayerPrefs.GetString("Player2") == "bought")
        {
            buy1.SetActive(false);
        }

        if (PlayerPrefs.GetString("Player3") == "bought")
        {
            buy2.SetActive(false);
        }

        if (PlayerPrefs.GetString("Player4") == "bought")
        {
            buy3.SetActive(false);
        }
    }

    //再来战局
    public void showplay3panel()
    {
        // Opens the character-3 panel and, as in shownocoin, shows child 1 or child 2 at random;
        // Random.Range(1, 3) yields only 1 or 2.
        UIData._Instance.ShowAd("main");

        play3panel.SetActive(true);
        int variant = UnityEngine.Random.Range(1, 3);
        if (variant == 1)
        {
            play3panel.transform.GetChild(1).gameObject.SetActive(true);
            play3panel.transform.GetChild(2).gameObject.SetActive(false);
        }
        else if (variant == 2)
        {
            play3panel.transform.GetChild(1).gameObject.SetActive(false);
            play3panel.transform.GetChild(2).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// NewGame and CharacterSelector only open overlays, and Close hides both.
    /// </summary>
    public void NewGame()
    {
        UIData._Instance.ShowAd("main");
        click.Play();
        levelSelector.SetActive(true);
    }

    public void CharacterSelector()
    {
        UIData._Instance.ShowAd("main");
        click.Play();
        characterSelectorMenu.SetActive(true);
    }

    public void Exit()
    {
        click.Play();
        Application.Quit();
    }

    /// <summary>
    /// Toggles between 1 and 0. A stored value other than 1 counts as off and becomes 1, and Update
    /// applies the change on the next frame.
    /// </summary>
    public void Sound()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            PlayerPrefs.SetInt("Sound", 0);
        }
        else
        {
            PlayerPrefs.SetInt("Sound", 1);
        }
    }

    public void Select1()
    {
        click.Play();
        PlayerPrefs.SetInt("Player", 1);
    }

    public void Select2()
    {
        click.Play();
        PlayerPrefs.SetInt("Player", 2);
    }

    public void Select3()
    {
        click.Play();
        PlayerPrefs.SetInt("Player", 3);
    }

    public void Select4()
    {
        click.Play();
        PlayerPrefs.SetInt("Player", 4);
    }

    public void Close()
    {
        click.Play();
        characterSelectorMenu.SetActive(false);
        levelSelector.SetActive(false);
    }

    /// <summary>
    /// Character 2 costs 2000 fruits; with fewer, only the click plays. For example, 2300 fruits
    /// leave 300 and mark "Player2" as bought, which hides buy1 in Update.
    /// </summary>
    public void Buy1()
    {
        click.Play();

        if (PlayerPrefs.GetInt("Fruits", 1) >= 2000)
        {
            int num = PlayerPrefs.GetInt("Fruits", 1);
            num -= 2000;
            PlayerPrefs.SetInt("Fruits", num);

            PlayerPrefs.SetString("Player2", "bought");
        }
    }

    /// <summary>
    /// Character 3 is not bought with fruits here; the panel's button calls viewgetplay.
    /// </summary>
    public void Buy2()
    {
        click.Play();
            showplay3panel(); //弹出界面，播放视频后获得play3
    }

    /// <summary>
    /// Hands state 1 and the character-3 panel to the UIData instance before ShowAdXX. viewgetcoin
    /// does the same with state 3 and the no-fruit panel.
    /// </summary>
    public void viewgetplay()
    {
        print("视频获取");
        UIData._Instance.viewstate = 1;
        UIData._Instance.viewnode = play3panel;
        UIData._Instance.ShowAdXX();
    }

    /// <summary>
    /// Character 4 costs 4000 fruits, and a shortage opens the no-fruit panel.
    /// </summary>
    public void Buy3()
    {
        click.Play();

        if (PlayerPrefs.GetInt("Fruits", 1) >= 4000)
        {
            int num = PlayerPrefs.GetInt("Fruits", 1);
            num -= 4000;
            PlayerPrefs.SetInt("Fruits", num);

            PlayerPrefs.SetString("Player4", "bought");
        }
        else
        {
            shownocoin();
        }
    }

    public void viewgetcoin()
    {
        print("看视频得金币");
        UIData._Instance.viewstate = 3;
        UIData._Instance.viewnode = nocoinpanel;
        UIData._Instance.ShowAdXX();
    }

    public void shownocoin()
    {
        UIData._Instance.ShowAd("main");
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

    public void World1()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Loads build index 2 without reading "World". The lock is shown only through lockedWorld,
    /// which Update sets from that key.
    /// </summary>
    public void World2()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(2);
    }

    /// <summary>
    /// Unlocks the second world for 500 fruits; for example, 620 fruits become 120. The World == 0
    /// check stops a repeat press from charging again once "World" is 1. With fewer than 500
    /// fruits, the no-fruit panel opens even if the world is already unlocked.
    /// </summary>
    public void LockedWorld()
    {
        if (PlayerPrefs.GetInt("Fruits", 1) >= 500)
        {
            if (PlayerPrefs.GetInt("World", 0) == 0)
            {
                lockedWorld.SetActive(false);
                int num = PlayerPrefs.GetInt("Fruits", 1);
                num -= 500;
                PlayerPrefs.SetInt("Fruits", num);
                PlayerPrefs.SetInt("World", 1);
            }
        }
        else
        {
            shownocoin();
        }
    }

    public void Removetext()
    {
        // Resets lockedText to its fixed purchase message.
        lockedText.text = "购买需要500个水果";
    }

    public void buy()
    {
        UIData._Instance.buyshow("removeads");
    }
}
