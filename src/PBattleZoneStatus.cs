/*
 * Holds one battle result in GCryptValue wrappers and turns lists of results into '&'-joined
 * strings and back for saving. Each property creates its wrapper on first get or set.
 * _Value2String writes the fields in a fixed order, and _String2Value reads them back by the same
 * positions through GValueParse, so text that does not parse gives 0 or false.
 */
using System.Collections.Generic;

// : 배틀존 결과
public class PBattleZoneStatus
{
    private GCryptValue<bool> m_cvNew;
    public bool isNew {
        get { if (null == m_cvNew) { m_cvNew = new GCryptValue<bool>(); } return (m_cvNew.value); }
        set { if (null == m_cvNew) { m_cvNew = new GCryptValue<bool>(); } m_cvNew.value = value; }
    }

    private GCryptValue<bool> m_cvWin;
    public bool isWin {
        get { if (null == m_cvWin) { m_cvWin = new GCryptValue<bool>(); } return (m_cvWin.value); }
        set { if (null == m_cvWin) { m_cvWin = new GCryptValue<bool>(); } m_cvWin.value = value; }
    }

    // : PBattleZoneMessageCsv 메세지 번호
    private GCryptValue<int> m_cvMsgSeq;
    public int csvMsgSeq {
        get { if (null == m_cvMsgSeq) { m_cvMsgSeq = new GCryptValue<int>(); } return (m_cvMsgSeq.value); }
        set { if (null == m_cvMsgSeq) { m_cvMsgSeq = new GCryptValue<int>(); } m_cvMsgSeq.value = value; }
    }

    // : 보상 (a lost battle keeps Total and 0)
    private GCryptValue<int> m_cvType;
    public PItemManager.E_TYPE type {
        // Before any set, a read gives Total rather than the enum's zero value, which marks a
        // result without a reward.
        get { if (null == m_cvType) { m_cvType = new GCryptValue<int>((int)PItemManager.E_TYPE.Total); } return ((PItemManager.E_TYPE)m_cvType.value); }
        set { if (null == m_cvType) { m_cvType = new GCryptValue<int>(); } m_cvType.value = (int)value; }
    }

    private GCryptValue<int> m_cvCount;
    public int count {
        get { if (null == m_cvCount) { m_cvCount = new GCryptValue<int>(); } return (m_cvCount.value); }
        set { if (null == m_cvCount) { m_cvCount = new GCryptValue<int>(); } m_cvCount.value = value; }
    }

    // : convert, isNew&isWin&csvMsgSeq&type&count
    private static string _Value2String(PBattleZoneStatus data)
    {
        // Bools are written as "True" or "False", which BoolParse reads back; a won result with
        // message 7, item type 2 and count 5 that is still new gives "True&True&7&2&5".
        return (string.Format("{0}&{1}&{2}&{3}&{4}", data.isNew, data.isWin, data.csvMsgSeq, (int)data.type, data.count));
    }

    private static PBattleZoneStatus _String2Value(string str)
    {
        PBattleZoneStatus data = new PBattleZoneStatus();
        // Fewer than five fields makes an index throw IndexOutOfRangeException; fields past the
        // fifth are ignored.
        string[] fields = str.Split('&');
        data.isNew     = GValueParse.BoolParse(fields[0]);
        data.isWin     = GValueParse.BoolParse(fields[1]);
        data.csvMsgSeq = GValueParse.IntParse(fields[2]);
        data.type      = (PItemManager.E_TYPE)GValueParse.IntParse(fields[3]);
        data.count     = GValueParse.IntParse(fields[4]);
        return (data);
    }

    public static void String2Value(List<PBattleZoneStatus> listDst, List<string> listSrc)
    {
        // Clearing comes before the null check, so a null source leaves listDst empty.
        listDst.Clear();
        if (null == listSrc) {
            return;
        }
        for (int i = 0; i < listSrc.Count; ++i) {
            listDst.Add(_String2Value(listSrc[i]));
        }
    }

    public static List<string> Value2String(List<PBattleZoneStatus> listSrc)
    {
        List<string> result = new List<string>();
        for (int i = 0; i < listSrc.Count; ++i) {
            result.Add(_Value2String(listSrc[i]));
        }
        return (result);
    }
}
