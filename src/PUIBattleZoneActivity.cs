using UnityEngine;

/// <summary>
/// Battle-zone activity gauge: the activity out of its full value (PConfig.BATTLEZONE_ACTIVITY_DEFAULT).
/// While a battle plays it follows the manager's activity as it drops or is bought.
/// </summary>
public class PUIBattleZoneActivity : PUIBase
{
    public UILabel lbActivity;
    public UIProgressBar progress;

    int nValue = -1;

    public void SetValue(int nActivity)
    {
        nValue = nActivity;
        lbActivity.text = string.Format("{0}/{1}", nActivity, PConfig.BATTLEZONE_ACTIVITY_DEFAULT);
        progress.value = (float)nActivity / PConfig.BATTLEZONE_ACTIVITY_DEFAULT;
    }

    void FixedUpdate()
    {
        PBattleZoneManager manager = GSingletonMono<PBattleZoneManager>.Inst;
        if (manager.IsPlay && nValue != manager.activity)
        {
            SetValue(manager.activity);
        }
    }
}
