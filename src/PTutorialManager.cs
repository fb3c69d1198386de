using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows each stage's tutorial once; the stages whose tutorial was shown are saved.
/// </summary>
public class PTutorialManager : GSingletonMono<PTutorialManager>
{
    public bool changed { get; set; } // 세이브 대상이 변경됨.

    private Dictionary<int, GCryptValue<bool>> m_hashShown = new Dictionary<int, GCryptValue<bool>>();

    public void Load(bool cloud)
    {
        if (cloud)
        {
            PCommon.String2Dic(m_hashShown, GSingletonMono<GVBCloudServiceManager>.Inst.GetString("pvz_tutorial_hashShown", string.Empty));
            changed = true;
        }
        else
        {
            PCommon.String2Dic(m_hashShown, GCryptPlayerPrefs.GetString("pvz_tutorial_hashShown", string.Empty));
            changed = false;
        }
    }

    public bool Save(bool cloud)
    {
        if (cloud)
        {
            GSingletonMono<GVBCloudServiceManager>.Inst.SetString("pvz_tutorial_hashShown", PCommon.Dic2String(m_hashShown));
        }
        else
        {
            if (false == changed) return false;

            GCryptPlayerPrefs.SetString("pvz_tutorial_hashShown", PCommon.Dic2String(m_hashShown));
            changed = false;
        }
        return true;
    }

    /// <summary>
    /// Opens the stage's tutorial the first time; null when it was shown before or the stage has
    /// none.
    /// </summary>
    public PUIPopupTutorial Show(int nStageID)
    {
        GCryptValue<bool> shown;
        if (m_hashShown.TryGetValue(nStageID, out shown) && shown.value)
            return null;

        PUIPopupTutorial ui = GSingletonMono<PWorldMapUIManager>.Inst.GetPopupTutorial(nStageID, "A");
        if (null != ui)
        {
            m_hashShown[nStageID] = new GCryptValue<bool>(true);
            changed = true;
        }
        return ui;
    }
}
