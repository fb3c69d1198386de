/*
 * Keeps one lab node's status, its expire text and its new flag in GCryptValue wrappers made on
 * first access, and converts lists of statuses to and from strings of the form
 * type&expireTime&isNew.
 */
using System.Collections.Generic;

// : 연구소 노드 상태
public class PLabStatus
{
    /// <summary>
    /// The order is the order of PUIPopupLabNode's views (lock, pending, finish, fail).
    /// </summary>
    public enum E_TYPE
    {
        LOCK = 0,
        PENDING,
        FINISH,
        FAIL,
    }

    private GCryptValue<int> m_cvType;
    public E_TYPE type {
        // Stored as an int in the wrapper and cast back, so the enum's numeric order is what gets
        // saved; a status never set reads LOCK.
        get { if (null == m_cvType) { m_cvType = new GCryptValue<int>(); } return ((E_TYPE)m_cvType.value); }
        set { if (null == m_cvType) { m_cvType = new GCryptValue<int>(); } m_cvType.value = (int)value; }
    }

    // : 만료날짜 (PRemainTime text)
    private GCryptValue<string> m_cvExpireTime;
    public string expireTime {
        get { if (null == m_cvExpireTime) { m_cvExpireTime = new GCryptValue<string>(); } return (m_cvExpireTime.value); }
        set { if (null == m_cvExpireTime) { m_cvExpireTime = new GCryptValue<string>(); } m_cvExpireTime.value = value; }
    }

    // : 새로 열린 노드
    private GCryptValue<bool> m_cvNew;
    public bool isNew {
        get { if (null == m_cvNew) { m_cvNew = new GCryptValue<bool>(); } return (m_cvNew.value); }
        set { if (null == m_cvNew) { m_cvNew = new GCryptValue<bool>(); } m_cvNew.value = value; }
    }

    public bool isLock()
    {
        return E_TYPE.LOCK == type;
    }

    /// <summary>
    /// Research is over and waits for the player: finished or failed.
    /// </summary>
    public bool isEnd()
    {
        return E_TYPE.FINISH == type || E_TYPE.FAIL == type;
    }

    // : convert, type&expireTime&isNew
    private static string _Value2String(PLabStatus data)
    {
        // The type is written as its number; e.g. FINISH with an empty expireTime and isNew true
        // gives "2&&True".
        return (string.Format("{0}&{1}&{2}", (int)data.type, data.expireTime, data.isNew));
    }

    private static PLabStatus _String2Value(string str)
    {
        PLabStatus data = new PLabStatus();
        string[] fields = str.Split('&');
        // Only the type field is required: missing later fields give an empty expireTime and isNew
        // false, so "1" reads as PENDING and not new.
        data.type = (E_TYPE)GValueParse.IntParse(fields[0]);
        data.expireTime = 1 < fields.Length ? fields[1] : string.Empty;
        data.isNew = 2 < fields.Length && GValueParse.BoolParse(fields[2]);
        return (data);
    }

    public static void String2Value(List<PLabStatus> listDst, List<string> listSrc)
    {
        // Clears the destination before filling, so a null source yields an empty list.
        listDst.Clear();
        if (null == listSrc) {
            return;
        }
        for (int i = 0; i < listSrc.Count; ++i) {
            listDst.Add(_String2Value(listSrc[i]));
        }
    }

    public static List<string> Value2String(List<PLabStatus> listSrc)
    {
        List<string> result = new List<string>();
        for (int i = 0; i < listSrc.Count; ++i) {
            result.Add(_Value2String(listSrc[i]));
        }
        return (result);
    }
}
