/*
 * Stand-in for the Android activity behind AndroidJavaClass and AndroidJavaObject, with its ad and
 * store services. Every call prints "Android: method(args)". The rewarded video plays to its end and
 * calls viewsuccess back on the object named UIData; the store answers unpaid, so startbuy grants
 * nothing and buysuccess is never called; QuitGame quits the app.
 */
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public void CallStatic(string methodName, params object[] args)
        {
            System.Console.WriteLine("Android: " + methodName + "(" + string.Join(", ", args) + ")");
            if (methodName == "showVideoInGame") GameObject.Find("UIData")?.SendMessage("viewsuccess", "");
            if (methodName == "QuitGame") Application.Quit();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject =>
            className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" ? (T)new AndroidJavaObject() : null;
    }
}
