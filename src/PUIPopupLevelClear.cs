/*
 * Level-clear popup. Init records the clear in the world map data, grants hearts, flowers, clovers
 * and chestnut progress, logs the result and reports a leaderboard score. The order of steps
 * inside Init matters: the first-clear and new-top-grade checks must read the stored count and
 * grade before UpdateStageClearGrade and AddStageClearCount change them. The buttons then leave
 * for the Admob scene, restart the level for a heart, open package purchases or share the result.
 */
using UnityEngine;
using System.Collections;

public class PUIPopupLevelClear : PUIBase {
  private const int MAX_GRADE = 3;
  public UILabel lbScore;
  public UILabel lbLevel;
  public UILabel lbClover;
  public GameObject goClearReward;
  public GameObject goRewardNotice;
  public Animator ani;
  public UIProgressBar chestnutProgress;
  public float getPoint;
  Coroutine m_coroutine = null;
  public Animator aniGetNut;
  public GameObject clearWindow;
  public GameObject getNutWindow;

  public override void OnEnable() {
    base.OnEnable();
    PEscapeManager.Inst.Push(gameObject, "OnClose");
  }

  private void OnDisable() {
    PEscapeManager.Inst.Pop(gameObject);
  }

  public void Init(int level, int score, int grade) {
    gameObject.SetActive(true);

    lbScore.text = string.Format(Localization.Get("PopLevel_clearscore"), score.ToString("N0"));
    lbLevel.text = string.Format(Localization.Get("PopLevel_lv"), level);

    // Adds a heart unless the heart event's OnHeart flag is set.
    if (!GSingletonMono<PGameEventManager>.Inst.HeratEvent.OnHeart)
    {
      PUserManager.Inst.Heart ++;
    }
    
    ShowGrade(grade);

    // Read before this clear is counted, so a count of 0 means no earlier clear.
    bool firstClear = 0 == PWorldMapManager.Inst.GetStageClearCount(level);
    if (firstClear)
    {
      GSingletonMono<PGameEventManager>.Inst.LevelClear++;
    }

    // A flower is counted only when the stored grade first becomes 3; clearing again at grade 3
    // adds none.
    if(PWorldMapManager.Inst.GetStageClearGrade(level) != MAX_GRADE && grade == MAX_GRADE)
    {
      GSingletonMono<PQuestManager>.Inst.AddCount("Level", "Flower", 1);
      GSingletonMono<PGameEventManager>.Inst.GetFlower++;
    }

    // The unlocked stage index advances only when the stage just cleared is the furthest unlocked
    // one.
    if (PWorldMapManager.Inst.playStageIndex == PWorldMapManager.Inst.nowStageIndex) {
      PWorldMapManager.Inst.nowStageIndex++;
    }
    

    PWorldMapManager.Inst.UpdateStageClearGrade(level, grade);
    PWorldMapManager.Inst.AddStageClearCount(level);

    // This is read after AddStageClearCount, so the first three clears pay grade - 1 clovers (2
    // for grade 3, none for grade 1), and later clears show the notice instead.
    bool bGetReward = 3 >= PWorldMapManager.Inst.GetStageClearCount(level);
    if (bGetReward) {
      PUserManager.Inst.Clover += grade - 1;
    }
    goClearReward.SetActive(bGetReward);
    goRewardNotice.SetActive(!bGetReward);

    if (PUserManager.Inst.nutTime)
    {
      GetChestnut(grade);
      getNutWindow.SetActive(true);
      // The clear window sits higher, at -50, when the chestnut window is shown; otherwise it sits
      // at -83.
      clearWindow.transform.localPosition = new Vector3(0, -50, 0);
    }
    else
    {
      getNutWindow.SetActive(false);
      clearWindow.transform.localPosition = new Vector3(0, -83, 0);
    }


    GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Level", "Clear", "Level clear", level);
    GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Level", "ClearRate", "Level ClearRate", grade);
    GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Level", "ClearScore", "Level Score", score);

    if (GSingletonMono<GVBGameServicesManager>.Inst.authenticated) {
      // Grade outweighs score in the report; for example, 12,345 points at grade 3 reports 15,345.
      int reportScore = score + grade * 1000;
      GSingletonMono<GVBGameServicesManager>.Inst.ReportScoreWithGlobalID("Leardboard", reportScore, null);
    }
  }

  private void ShowGrade(int grade) {
    if (0 >= grade) {
      return;
    }

    ani.SetTrigger(string.Format("ScoreRating-{0}", grade));
    lbClover.text = string.Format("x{0}", grade - 1);
  }

  private void GetChestnut(int grade)
  {
    float divValue = 50f;
    // Rounding a float between 3 and 5 gives 3, 4 or 5.
    float nutValue = Mathf.Round(Random.Range(3f, 5f));
    // For example, grade 3 with a roll of 4 gives 12 / 50 = 0.24, rounded to two decimals.
    getPoint = Mathf.Round((grade * nutValue / divValue) * 100) / 100;

    chestnutProgress.value = GSingletonMono<PUserManager>.Inst.NutPoint;
    
    StartCoroutine(OnPlay());

  }

  private IEnumerator OnPlay()
  {
    // Each frame moves 0.01 from getPoint onto the bar, so 0.24 takes about 24 frames, plus 0.8
    // seconds for each chestnut earned.
    while (getPoint > 0)
    {
      // A full bar is turned into one chestnut before more is added. A bar that fills on the final
      // step is stored as 1 and converted on the next run.
      if (chestnutProgress.value >= 1)
      {
        chestnutProgress.value = 0;
        GSingletonMono<PUserManager>.Inst.Chestnut++;
        aniGetNut.SetTrigger("GetChestnut");
        yield return new WaitForSeconds(0.8f);
      }

      chestnutProgress.value += 0.01f;
      getPoint -= 0.01f;
      yield return null;
    }

    // Leftover progress is kept in NutPoint, rounded to two decimals, for the next clear.
    GSingletonMono<PUserManager>.Inst.NutPoint = Mathf.Round(chestnutProgress.value * 100) / 100;
  }

  public void OnNextLevel() {
        // Logs nowStageIndex - 1 as the cleared level number.
        GSingletonMono<GIgawManager>.Inst.retention(string.Format("{0} Level Cleared", GSingletonMono<PWorldMapManager>.Inst.nowStageIndex - 1));
        PWorldMapManager.Inst.nextPopup = true;
    GSingletonMono<PUserManager>.Inst.StageFailed = false;
    UnityEngine.SceneManagement.SceneManager.LoadScene("Admob");
  }

  public void OnPackageGood1()
  {
    if (PUserManager.Inst.Berry < 30)
    {
      PUIManager.Inst.uiPopupNotEnoughBerryForShop.gameObject.SetActive(true);
      // Passes the balance and the shortfall as a negative number; for example, 12 berries gives
      // 12 and -18.
      PUIManager.Inst.uiPopupNotEnoughBerryForShop.Init(PUserManager.Inst.Berry, PUserManager.Inst.Berry - 30);
      return;
    } else {
      PUIManager.Inst.uiPopupPackagePurchase.gameObject.SetActive(true);
      // Package 1 costs 30 berries and package 2 costs 54. The purchase popup receives the id and
      // price, and no berries are taken here.
      PUIManager.Inst.uiPopupPackagePurchase.Init(1, 30);
            GSingletonMono<GIgawManager>.Inst.retention(string.Format("{0} Level Cleared & Buy Package-1", GSingletonMono<PWorldMapManager>.Inst.nowStageIndex - 1));
    }

  }

  public void OnPackageGood2()
  {
    if (PUserManager.Inst.Berry < 54)
    {
      PUIManager.Inst.uiPopupNotEnoughBerryForShop.gameObject.SetActive(true);
      PUIManager.Inst.uiPopupNotEnoughBerryForShop.Init(PUserManager.Inst.Berry, PUserManager.Inst.Berry - 54);
      return;
    }
    else {
      PUIManager.Inst.uiPopupPackagePurchase.gameObject.SetActive(true);
      PUIManager.Inst.uiPopupPackagePurchase.Init(2, 54);
            GSingletonMono<GIgawManager>.Inst.retention(string.Format("{0} Level Cleared & Buy Package-2", GSingletonMono<PWorldMapManager>.Inst.nowStageIndex - 1));
    }
    
  }

  public void OnShare() {
    if (GSingletonMono<GFaceBookManager>.Inst.connected) {
      // Picks localized share text, falling back to English for any other language.
      switch (Localization.language) {
        case "Korean":
          GSingletonMono<GFaceBookManager>.Inst.ShareLink(PConfig.FB_URL,
                PConfig.FB_SHARE_TITLE_KR,
                PConfig.FB_SHARE_DESC_KR,
                "https://link.example/app", 
                OnFaceBookShareCB);
          break;
        case "Japanese":
          GSingletonMono<GFaceBookManager>.Inst.ShareLink(PConfig.FB_URL,
              PConfig.FB_SHARE_TITLE_JP,
              PConfig.FB_SHARE_DESC_JP,
              "https://link.example/app", 
              OnFaceBookShareCB);
          break;
        case "Chinese":
          GSingletonMono<GFaceBookManager>.Inst.ShareLink(PConfig.FB_URL,
              PConfig.FB_SHARE_TITLE_CN,
              PConfig.FB_SHARE_DESC_CN,
              "https://link.example/app", 
              OnFaceBookShareCB);
          break;
        case "Portuguese":
          GSingletonMono<GFaceBookManager>.Inst.ShareLink(PConfig.FB_URL,
              PConfig.FB_SHARE_TITLE_BR,
              PConfig.FB_SHARE_DESC_BR,
              "https://link.example/app", 
              OnFaceBookShareCB);
          break;
        default:
          GSingletonMono<GFaceBookManager>.Inst.ShareLink(PConfig.FB_URL,
              PConfig.FB_SHARE_TITLE_EN,
              PConfig.FB_SHARE_DESC_EN,
              "https://link.example/app", 
              OnFaceBookShareCB);
          break;
      }
      
      
    } else {
      PWorldMapUIManager.Inst.uiPopupFBNeedConnection.gameObject.SetActive(true);
    }
  }

  public void OnClose() {
    // Unlike the fail popup, leaving from here sets StageFailed to false.
    GSingletonMono<PUserManager>.Inst.StageFailed = false;
    UnityEngine.SceneManagement.SceneManager.LoadScene("Admob");
  }

  public void OnRestart() {
    //다시하기 버튼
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
    // Spends one heart unless the heart event's OnHeart flag is set, then resets the board and
    // hides the popup.
    if (!PGameEventManager.Inst.HeratEvent.OnHeart)
    {
      PUserManager.Inst.Heart--;
    }
    PPlayManager.Inst.Reset();
    gameObject.SetActive(false);
  }
  private void OnFaceBookShareCB(string postID, string error, bool IsCancelled) {
    // A cancelled or failed share shows nothing.
    if (IsCancelled || !string.IsNullOrEmpty(error)) {
      return;
    }

    PWorldMapUIManager.Inst.uiPopupFBShared.gameObject.SetActive(true);
  }
}
