using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reports progress to every achievement of the table that counts that kind of progress.
/// </summary>
public class PAchievementsManager : GSingletonMono<PAchievementsManager>
{
    public void UpdateProgress(PAchievementsCsv.E_TYPE eType, int nValue)
    {
        List<string> listID = GSingletonMono<PCsvManager>.Inst.csvAchievements.GetGlobalIDs(eType);
        for (int i = 0; i < listID.Count; i++)
        {
            GSingletonMono<GVBGameServicesManager>.Inst.ReportProgressWithGlobalID(listID[i], nValue, GVBGameServicesManager.OnReportProgressWithGlobalIDCB);
        }
    }
}
