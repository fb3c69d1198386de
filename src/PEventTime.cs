/*
 * Holds one battle-zone event time with its values kept in GCryptValue wrappers, and converts
 * lists of them to and from strings of the form afterSec&isActivity.
 */
using System.Collections.Generic;

// : 배틀존 이벤트, afterSec seconds after the battle started
public class PEventTime
{
    private GCryptValue<int> m_cvAfterSec;
    public int afterSec {
        // The wrapper is made on first use, so an untouched event reads afterSec 0.
        get { if (null == m_cvAfterSec) { m_cvAfterSec = new GCryptValue<int>(); } return (m_cvAfterSec.value); }
        set { if (null == m_cvAfterSec) { m_cvAfterSec = new GCryptValue<int>(); } m_cvAfterSec.value = value; }
    }

    // : true: the activity drops, false: a battle result is made
    private GCryptValue<bool> m_cvActivity;

    public bool isActivity()
    {
        // Made on first use like afterSec, so an event never set reads false here.
        if (null == m_cvActivity) { m_cvActivity = new GCryptValue<bool>(); }
        return m_cvActivity.value;
    }

    public void SetActivity(int nAfterSec)
    {
        afterSec = nAfterSec;
        // A new wrapper replaces the old one, so the flag is whatever the last SetActivity or
        // SetResult call chose.
        m_cvActivity = new GCryptValue<bool>(true);
    }

    public void SetResult(int nAfterSec)
    {
        afterSec = nAfterSec;
        m_cvActivity = new GCryptValue<bool>(false);
    }

    // : convert, afterSec&isActivity
    private static string _Value2String(PEventTime data)
    {
        return (string.Format("{0}&{1}", data.afterSec, data.isActivity()));
    }

    private static PEventTime _String2Value(string str)
    {
        PEventTime data = new PEventTime();
        // Needs at least two fields, or fields[1] throws; e.g. "30&True" gives SetActivity(30),
        // and a value BoolParse reads as false gives SetResult instead.
        string[] fields = str.Split('&');
        if (GValueParse.BoolParse(fields[1]))
            data.SetActivity(GValueParse.IntParse(fields[0]));
        else
            data.SetResult(GValueParse.IntParse(fields[0]));
        return (data);
    }

    public static void String2Value(List<PEventTime> listDst, List<string> listSrc)
    {
        // The destination is emptied first, so a null source leaves it empty rather than keeping
        // old entries.
        listDst.Clear();
        if (null == listSrc) {
            return;
        }
        for (int i = 0; i < listSrc.Count; ++i) {
            listDst.Add(_String2Value(listSrc[i]));
        }
    }

    public static List<string> Value2String(List<PEventTime> listSrc)
    {
        List<string> result = new List<string>();
        for (int i = 0; i < listSrc.Count; ++i) {
            result.Add(_Value2String(listSrc[i]));
        }
        return (result);
    }
}
