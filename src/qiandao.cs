/*
 * The daily sign-in panel. Its video button plays a rewarded video; when the video has been watched,
 * UIData hands back to viewsuccess, which gives 200 fruits, saves today as the last sign-in day in
 * the form MainMenu compares (yyyyMMdd) and hides the panel.
 */
using UnityEngine;

public class qiandao : MonoBehaviour
{
    //看视频签到
    public void viewqiandao()
    {
        UIData._Instance.viewstate = 2;
        UIData._Instance.viewnode = gameObject;
        UIData._Instance.ShowAdXX();
    }

    public void viewsuccess()
    {
        int fruit = PlayerPrefs.GetInt("Fruits", 1);
        fruit = fruit + 200;
        PlayerPrefs.SetInt("Fruits", fruit);
        PlayerPrefs.SetString("newday", System.DateTime.Now.ToString("yyyyMMdd"));
        gameObject.SetActive(false);
    }
}
