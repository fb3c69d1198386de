/*
 * Level-fail popup that shows the final score. It offers a restart for a heart, a free restart
 * after a rewarded ad, or leaving for the Admob scene with StageFailed set. The ad path asks the
 * first ad provider and, on error, retries once with another. m_IsAdsRetry tracks that single
 * retry and is cleared at each new attempt.
 */
using UnityEngine;

public class PUIPopupLevelFail : PUIBase {
  public UILabel uiLabelScore;
  private bool m_IsAdsRetry;

  public override void OnEnable() {
    base.OnEnable();
    PEscapeManager.Inst.Push(gameObject, "OnClose");
  }

  private void OnDisable() {
    PEscapeManager.Inst.Pop(gameObject);
  }

  public void Show() {
    GSingletonMono<GSoundManager>.Inst.Add("Sounds/Level Fail", false);
    uiLabelScore.text = Localization.Get("PopLevel_failscore") + PPlayManager.Inst.score.ToString("N0");
    gameObject.SetActive(true);
  }

  public void OnRestartAfterAds() {
    // When offline, no ad is requested and the no-response popup opens.
    if (Application.internetReachability == NetworkReachability.NotReachable) {
      PUIManager.Inst.uiPopupNoResponse.gameObject.SetActive(true);
      return;
    }

    m_IsAdsRetry = false;
    RequestAdcolonyAds();
  }

  private void RequestUnityAds() {
    GSingletonMono<UnityAdsRewaredManager>.Inst.ShowRewardedAd(OnAdsCompleteCB);
  }
  private void RequestAdcolonyAds() {
    GSingletonMono<AdcolonyManager>.Inst.RequestAd(OnAdsCompleteCB);
  }

  private void OnAdsCompleteCB(bool error, int nRewardQty) {
    // A failed first ad falls back once to a Unity Ads rewarded ad, whose result also returns here;
    // when that fails too, nothing more is requested.
    if (false == error) {
      GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Level", "RestartFree", "Restart after Ads", PWorldMapManager.Inst.GetStageID(PWorldMapManager.Inst.playStageIndex));
      PPlayManager.Inst.Reset();
      gameObject.SetActive(false);
    } else if (false == m_IsAdsRetry) {
      m_IsAdsRetry = true;
      RequestUnityAds();
    }
  } 

  /// <summary>
  /// StageFailed is set before the scene change; LoadScene completes later, so the log below still
  /// runs.
  /// </summary>
  public void OnClose() {
    GSingletonMono<PUserManager>.Inst.StageFailed = true;
    UnityEngine.SceneManagement.SceneManager.LoadScene("Admob");
    GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Level", "Giveup", "Exit level", PWorldMapManager.Inst.GetStageID(PWorldMapManager.Inst.playStageIndex));
  }

  public void OnRestart() {
    // With no hearts, the heart shop opens instead and is handed Restart as its callback.
    if (0 >= PUserManager.Inst.Heart) {
      PWorldMapUIManager.Inst.uiPopupHeartShop.inGameContinue = true;
      PWorldMapUIManager.Inst.uiPopupHeartShop.gameObject.SetActive(true);
      PWorldMapUIManager.Inst.uiPopupHeartShop.Init(Restart);
      return;
    }

    GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Level", "Restart", "Restart", PWorldMapManager.Inst.GetStageID(PWorldMapManager.Inst.playStageIndex));

    Restart();
  }

  private void Restart() {
    // One heart is spent unless the heart event's OnHeart flag is set.
    if (!GSingletonMono<PGameEventManager>.Inst.HeratEvent.OnHeart)
    {
      PUserManager.Inst.Heart--;
    }
    PPlayManager.Inst.Reset();
    gameObject.SetActive(false);
  }
}
