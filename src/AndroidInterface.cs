/*
 * Bridges C# to the current Android activity. Init reads UnityPlayer.currentActivity once and
 * keeps it in a field. Each public method then calls the Java method of the same name on that
 * activity, passing its arguments through the private call helpers. That field is the only shared
 * state, so Init must run before any other method.
 */
using UnityEngine;

/// <summary>
/// android相关接口
/// </summary>
public class AndroidInterface : Singleton<AndroidInterface>
{
    /// <summary>
    /// Null until Init runs. Every helper calls through it, so Init must come first.
    /// </summary>
    AndroidJavaObject mAndroidJavaObject;

    public AndroidInterface()
    {

    }

    public void Init()
    {
        AndroidJavaClass jcPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        mAndroidJavaObject = jcPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        if (mAndroidJavaObject == null)
        {
            Debug.LogError("mAndroidJavaObject is null !!!!!!");
        }
        else
        {
            Debug.LogError("Find mAndroidJavaObject");
        }
    }

    /// <summary>
    /// Returns nothing. The typed variants below read an int, bool or string result back through
    /// Call&lt;T&gt;.
    /// </summary>
    void call(string methodName, params object[] args)
    {
        mAndroidJavaObject.Call(methodName, args);
    }

    int callReturnInt(string methodName, params object[] args)
    {
        return mAndroidJavaObject.Call<int>(methodName, args);
    }

    bool callReturnBool(string methodName, params object[] args)
    {
        return mAndroidJavaObject.Call<bool>(methodName, args);
    }

    string callReturnString(string methodName, params object[] args)
    {
        return mAndroidJavaObject.Call<string>(methodName, args);
    }

    /// <summary>
    /// 打印android的日志
    /// </summary>
    public void Log(string logStr)
    {
        call("Log", logStr);
    }

    /// <summary>
    /// Android显示提示框
    /// </summary>
    /// <param name="str"></param>
    public void ShowToast(string str)
    {
        call("ShowToast", str);
    }

    /// <summary>
    /// 打开相册
    /// </summary>
    public void OpenAlbum()
    {
        call("OpenAlbum");
    }

    /// <summary>
    /// 拍照
    /// </summary>
    public void TakePhoto()
    {
        call("TakePhoto");
    }

    public void CloseApplication()
    {
        call("CloseApplication");
    }

    /// <summary>
    /// 拨打电话
    /// </summary>
    /// <param name="phoneNumber"></param>
    public void MakePhoneCall(string phoneNumber)
    {
        // The number goes across as one string argument, unchanged.
        call("MakePhoneCall", phoneNumber);
    }
}
