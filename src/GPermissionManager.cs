/*
 * Queries and requests Android runtime permissions by calling static methods of a Java class
 * through AndroidJavaClass. Each public method joins the given permission names into one
 * bracketed, comma-separated string and passes it as the only argument. ShowDialog and
 * HasPermission return the Java bool, while RequestPermissions returns nothing. ShowDialog and
 * RequestPermissions store the caller's callback, which OnRequestPermissionCB invokes with a
 * result string. On any platform other than Android no Java call is made, and the bool methods
 * return false.
 */
using UnityEngine;

#region Permission
/// <summary>
/// Android 6.0 앱 권한 설정 script
/// </summary>
public class GPermissionManager : GSingletonMono<GPermissionManager>
{
    /// <summary>
    /// Callback type that receives the string passed to OnRequestPermissionCB.
    /// </summary>
    public delegate void func(string error);
    #region Constants
    /// <summary>
    /// Android manifest permission names, for building the arrays the public methods take.
    /// </summary>
    public const string ACCESS_COARSE_LOCATION = "android.permission.ACCESS_COARSE_LOCATION";
    public const string ACCESS_FINE_LOCATION = "android.permission.ACCESS_FINE_LOCATION";
    public const string ADD_VOICEMAIL = "android.permission.ADD_VOICEMAIL";
    public const string BODY_SENSORS = "android.permission.BODY_SENSORS";
    public const string CALL_PHONE = "android.permission.CALL_PHONE";
    public const string CAMERA = "android.permission.CAMERA";
    public const string GET_ACCOUNTS = "android.permission.GET_ACCOUNTS";
    public const string PROCESS_OUTGOING_CALLS = "android.permission.PROCESS_OUTGOING_CALLS";
    public const string READ_CALENDAR = "android.permission.READ_CALENDAR";
    public const string READ_CALL_LOG = "android.permission.READ_CALL_LOG";
    public const string READ_CONTACTS = "android.permission.READ_CONTACTS";
    public const string READ_EXTERNAL_STORAGE = "android.permission.READ_EXTERNAL_STORAGE";
    public const string READ_PHONE_STATE = "android.permission.READ_PHONE_STATE";
    public const string READ_SMS = "android.permission.READ_SMS";
    public const string RECEIVE_MMS = "android.permission.RECEIVE_MMS";
    public const string RECEIVE_SMS = "android.permission.RECEIVE_SMS";
    public const string RECEIVE_WAP_PUSH = "android.permission.RECEIVE_WAP_PUSH";
    public const string RECORD_AUDIO = "android.permission.RECORD_AUDIO";
    public const string SEND_SMS = "android.permission.SEND_SMS";
    public const string USE_SIP = "android.permission.USE_SIP";
    public const string WRITE_CALENDAR = "android.permission.WRITE_CALENDAR";
    public const string WRITE_CALL_LOG = "android.permission.WRITE_CALL_LOG";
    public const string WRITE_CONTACTS = "android.permission.WRITE_CONTACTS";
    public const string WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";
    #endregion

    /// <summary>
    /// Java class whose static methods are called; it is looked up anew on every call.
    /// </summary>
    private const string SDK_JAVA_CLASS = "com.claf.unitysdk.PermissionManager";
    private func m_callback = null;

    /// <summary>
    /// 권한 오픈(팝업을 사용하여 안드 6.0만 진행)       
    /// </summary>
    /// <param name="permission"></param>
    /// <returns>true : open, false : closed</returns>
    public bool ShowDialog(string[] permission, func callbcak)
    {
        // Replaces any earlier stored callback, so only the most recent ShowDialog or
        // RequestPermissions caller is notified.
        m_callback = callbcak;

        // Names are joined unquoted, e.g. {CAMERA, RECORD_AUDIO} becomes
        // "[android.permission.CAMERA,android.permission.RECORD_AUDIO]"; an empty array gives "[]"
        // and a null array throws at permission.Length.
        string arrayString = "[";
        for(int i = 0; i < permission.Length; ++i)
        {
            if(0 < i)
                arrayString += ","; // 배열 원소 구분 기호
            arrayString += permission[i];
        }
        arrayString += "]"; // 배열 정의 닫기

        return callSdkApiT<bool>("ShowDialog", arrayString);
    }

    /// <summary>
    /// 해당 권한에 대해 허용/거부 상태를 확인한다.
    /// </summary>
    public void RequestPermissions(string[] permission, func callbcak)
    {
        m_callback = callbcak;

        string arrayString = "[";
        for(int i = 0; i < permission.Length; ++i)
        {
            if(0 < i)
                arrayString += ","; // 배열 원소 구분 기호
            arrayString += permission[i];
        }
        arrayString += "]"; // 배열 정의 닫기

        callSdkApi("RequestPermissions", arrayString);

    }

    /// <summary>
    /// 해당 권한을 가지고 있는지 확인
    /// </summary>
    /// <param name="permission"></param>
    /// <returns></returns>
    public bool HasPermission(string[] permission)
    {
        string arrayString = "[";
        for(int i = 0; i < permission.Length; ++i)
        {
            if(0 < i)
                arrayString += ","; // 배열 원소 구분 기호
            arrayString += permission[i];
        }
        arrayString += "]"; // 배열 정의 닫기

        // The Java method is named HasPermissions, while this C# method is HasPermission.
        return callSdkApiT<bool>("HasPermissions", arrayString);
    }
    #region Callback
    /// <summary>
    /// Drops the result when no callback has been stored.
    /// </summary>
    private void OnRequestPermissionCB(string result)
    {
        if(null != m_callback) m_callback(result);
    }
    #endregion

    #region private method
    private static void callSdkApi(string apiName, params object[] args)
    {
        // Off Android nothing is called, so no Java class is loaded.
        if(Application.platform != RuntimePlatform.Android)
            return;
        using(AndroidJavaClass jc = new AndroidJavaClass(SDK_JAVA_CLASS))
        {
            jc.CallStatic(apiName, args);
        }
    }

    private static T callSdkApiT<T>(string apiName, params object[] args)
    {
        if(Application.platform != RuntimePlatform.Android)
            return default(T);
        // Disposed in the finally block, so the Java reference is released even when CallStatic
        // throws.
        AndroidJavaClass jc = new AndroidJavaClass(SDK_JAVA_CLASS);
        try
        {
            return jc.CallStatic<T>(apiName, args);
        }
        finally
        {
            if(null != jc) jc.Dispose();
        }            
    }
    #endregion
}
#endregion
