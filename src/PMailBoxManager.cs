using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// The mailbox: rewards from every source wait here as mails (source, item, count) until received
/// into PItemManager. While the map is up its mail counter (hudMailCount) shows how many wait.
/// </summary>
public class PMailBoxManager : GSingletonMono<PMailBoxManager>
{
    /// <summary>
    /// Where a mail came from.
    /// </summary>
    public enum E_TYPE
    {
        E_EXCHANGE,
        E_DAILY_GIFT,
        E_HUNGRY_COUPON,
        E_LAB,
        E_GETFLOWER,
        E_LEVELCLEAR,
        E_STRAWBERRYLEVEL,
        E_ROULETTE,
        E_QUEST,
    }

    public class S_Mail
    {
        public E_TYPE source;
        public PItemManager.E_TYPE type;
        public GCryptValue<int> count;
    }

    public bool changed { get; set; } // 세이브 대상이 변경됨.

    private List<S_Mail> m_listMail = new List<S_Mail>();

    public int count
    {
        get { return m_listMail.Count; }
    }

    public S_Mail Get(int idx)
    {
        return m_listMail[idx];
    }

    // While the map is up, its mail counter shows how many mails wait, from the map's first frame on.
    void Update()
    {
        if ("Map" != SceneManager.GetActiveScene().name) return;

        PHudCount hud = GSingletonMono<PWorldMapUIManager>.Inst.hudMailCount;
        hud.gameObject.SetActive(true);
        hud.SetCount(m_listMail.Count);
    }

    public void Load(bool cloud)
    {
        if (cloud)
        {
            _String2Value(GSingletonMono<GVBCloudServiceManager>.Inst.GetList("pvz_mail_list"));
            changed = true;
        }
        else
        {
            _String2Value(GCryptPlayerPrefs.GetList("pvz_mail_list"));
            changed = false;
        }
    }

    public bool Save(bool cloud)
    {
        if (cloud)
        {
            GSingletonMono<GVBCloudServiceManager>.Inst.SetList("pvz_mail_list", _Value2String());
        }
        else
        {
            if (false == changed) return false;

            GCryptPlayerPrefs.SetList("pvz_mail_list", _Value2String());
            changed = false;
        }
        return true;
    }

    public void Add(E_TYPE eSource, PItemManager.E_TYPE eType, int nCount)
    {
        S_Mail mail = new S_Mail();
        mail.source = eSource;
        mail.type = eType;
        mail.count = new GCryptValue<int>(nCount);
        m_listMail.Add(mail);
        changed = true;
    }

    /// <summary>
    /// Takes the mail at idx out of the list into the wallet or the item counts.
    /// </summary>
    public void Recv(int idx)
    {
        S_Mail mail = m_listMail[idx];
        m_listMail.RemoveAt(idx);
        GSingletonMono<PItemManager>.Inst.Add(mail.type, mail.count.value);
        changed = true;
    }

    public void RecvAll()
    {
        while (0 < m_listMail.Count)
        {
            Recv(0);
        }
    }

    // : convert, source&type&count
    private List<string> _Value2String()
    {
        List<string> result = new List<string>();
        for (int i = 0; i < m_listMail.Count; ++i)
        {
            result.Add(string.Format("{0}&{1}&{2}", (int)m_listMail[i].source, (int)m_listMail[i].type, m_listMail[i].count.value));
        }
        return result;
    }

    private void _String2Value(List<string> listSrc)
    {
        m_listMail.Clear();
        for (int i = 0; i < listSrc.Count; ++i)
        {
            string[] fields = listSrc[i].Split('&');
            Add((E_TYPE)GValueParse.IntParse(fields[0]), (PItemManager.E_TYPE)GValueParse.IntParse(fields[1]), GValueParse.IntParse(fields[2]));
        }
    }
}
