/*
 * Persistent singleton that connects the game to the Android activity. Awake keeps one instance
 * across scenes and caches the current activity in the static s_jo, and each show, buy and quit
 * method forwards to a static Java method on it. Results come back through public methods such as
 * SwitchPay, buysuccess and viewsuccess. viewsuccess needs viewstate and viewnode set beforehand
 * to choose the reward. Lasting effects live in PlayerPrefs.
 */
using System;
using UnityEngine;



public class UIData : MonoBehaviour
{
    /// <summary>
    /// The first instance wins and survives scene loads; later copies destroy themselves in Awake.
    /// </summary>
    static public UIData _Instance = null;
    
    private void Awake()
    {
        if (_Instance == null)
        {
            DontDestroyOnLoad(this.gameObject);//总物体
            _Instance = this;
        }
        else if (_Instance != this)
        {
            Destroy(this.gameObject);
        }
        
        // This also runs for a duplicate, since Destroy takes effect at frame end, but s_jo is
        // static and already set, so it does nothing then.
        AndroidSingle();//创建单例安卓
        print("awake");
    }

    public int Switch;
    
    //回调用的对象*****
    public static UnityEngine.AndroidJavaObject s_jo;
    
    public void AndroidSingle()
    {
        if (s_jo == null)
        {
            // Looks up the running activity; CallStatic on it then calls static methods of the
            // activity's Java class.
            s_jo = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<UnityEngine.AndroidJavaObject>("currentActivity");
            if (s_jo == null)
            {
                Debug.LogError("get static object fail***");
                return;
            }
            Debug.Log("jni init finish");
        }
    }
    //调用安卓方法
    public void ShowYinsi()
    {
        // The calls from here on need s_jo set; only ShowAdBN and hideAdBN check for null.
        s_jo.CallStatic("showys");
    }
    
    
    
    public void ShowAd(string a)
    {
        Debug.Log("开始调用安卓");
        s_jo.CallStatic("showAdInGame",a);
        Debug.Log("显示广告0");
    }
    
    public void ShowAdXX()
    {
        Debug.Log("开始调用安卓");
        s_jo.CallStatic("showVideoInGame");
        Debug.Log("显示广告1");
    }

    public void ShowAdZS()
    {
        Debug.Log("开始调用安卓");
        s_jo.CallStatic("exitGame","2");
        Debug.Log("显示广告2");
    }
    public void ShowAdBN()
    {
        Debug.Log("开始调用安卓");
        if (s_jo != null)
        {
            s_jo.CallStatic("showBannerInGame");
        }

        Debug.Log("显示广告3");
    }
    
    public void hideAdBN()
    {
        Debug.Log("开始调用安卓");
        if (s_jo != null)
        {
            s_jo.CallStatic("hideBannerInGame");
        }

        Debug.Log("显示广告4");
    }
    

    

    
    
    
    
    public void SwitchPay(String b)
    {
        // Int32.Parse throws on text that is not a whole number, which leaves Switch unchanged.
        Switch = Int32.Parse(b);
        Debug.Log("==========java调用Unity+++++++++==call set ad switchUnity"+b);
        
    }
    
    public void UnityStar()
    {
        s_jo.CallStatic("JavaStar");
        Debug.Log("==========调用java+++++++++==JavaStar");
    }


    public void buyshow(string pid)
    {
        s_jo.CallStatic("startbuy",pid);
    }

    public static bool isNewDay()
    {
        // Dates are appended to "AllDay" with "/" between them, so the first call on a day records
        // it and returns true, and later calls that day return false.
        if (!PlayerPrefs.GetString("AllDay").Contains(DateTime.Now.ToLongDateString()))
        {
            PlayerPrefs.SetString("AllDay",PlayerPrefs.GetString("AllDay")+ "/" + DateTime.Now.ToLongDateString());
                    
            return true;
        }
        else
        {
            return false;
        }
    }
    
    
    public void QuitGame()
    {
        Debug.Log("开始调用安卓");
        s_jo.CallStatic("QuitGame");
        Debug.Log("退出游戏");
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    
    //概率
    public bool Probability(int id)
    {
        // Integer Range excludes 101, so draws run from 1 to 100; with id 30, draws 1 to 29 return
        // true, 29 times in 100.
        if (UnityEngine.Random.Range(1,101) < id)
        {
            return true;
        }
        else
        {
            return false;
        }
    }



   
    //购买成功
    public void buysuccess(string pid)
    {

        //什么物品的ID
        if (pid == "removeads")
        {
            // After the remove-ads purchase, showads is saved as 1, the banner is hidden at once
            // and the object named "ads" is switched off.
            PlayerPrefs.SetInt("showads",1);
            this.hideAdBN();
            GameObject.Find("ads").SetActive(false);
        }
       
    }



    public int viewstate;
    public GameObject viewnode;
    public void viewsuccess()
    {
        
        // viewstate picks the reward: 1 marks Player3 bought, 2 hands off to the qiandao panel, 3
        // adds 200 fruit and 4 heals; any other value grants nothing.
        if (viewstate == 1)
        {
            PlayerPrefs.SetString("Player3","bought");
            viewnode.SetActive(false);
            return;
        }

        if (viewstate == 2)
        {
            GameObject.Find("Canvas/qdpanel").GetComponent<qiandao>().viewsuccess();
            return;
        }

        if (viewstate == 3)
        {
            int fruit = PlayerPrefs.GetInt("Fruits", 1);
            fruit = fruit + 200;
            PlayerPrefs.SetInt("Fruits", fruit);
            viewnode.SetActive(false);
            return;
        }

        if (viewstate == 4)
        {
            int life = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().life;
            print("当前血量======" + life);

            life = life + 2;
            // Life is capped at 9: life 8 becomes 8 + 2 = 10, which is stored as 9.
            if (life <= 9)
            {
                GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().life = life;
            }
            else
            {
                GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().life = 9;
            }
           
            print("增加后血量======" + GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().life);
            Time.timeScale =1f;
            viewnode.SetActive(false);
            return;
        }
    }
}
