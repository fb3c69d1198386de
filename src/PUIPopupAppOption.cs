/*
 * Options popup. It mirrors the sound, music and push settings held by PUserManager into three
 * toggles and writes user changes back. It also routes achievements, leaderboard and cloud
 * save/load through the game-services login. Any action that needs login stores itself in
 * m_callbackLogin and starts a login, and the login callback re-runs it on success. Cloud
 * operations drive the shared PUIPopupCloudService popup: first Proceed, then Success or Fail from
 * OnCloudCB. A banner ad is shown for as long as this popup is enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using VoxelBusters.NativePlugins;
using TapjoyUnity;

public class PUIPopupAppOption : PUIBase {
	public UIToggle toggleMusic;
	public UIToggle toggleSound;
	public UIToggle togglePush;

    public UILabel gameVersion;


	override public void Awake () {
        // The label shows the app version followed by the localized "deviceLang" string, separated
        // by a comma.
        gameVersion.text = "ver. " + Application.version + "," + Localization.Get("deviceLang");
        base.Awake();
		
		// The toggles are filled from the stored settings once, when the popup is first created.
		ShowMusic();
		ShowSound();
		ShowPush();
    }

	override public void OnEnable () {
		base.OnEnable();
		GSingletonMono<GAdmobManager>.Inst.ShowBanner();
		GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnClose");
	}

	void OnDisable () {
		GSingletonMono<GAdmobManager>.Inst.HideBanner();
		GSingletonMono<PEscapeManager>.Inst.Pop(gameObject);
	}

	void ShowMusic () {
		// The toggle reads as "on" when the music is not muted, so the stored mute flag is
		// inverted.
		toggleMusic.value = GSingletonMono<PUserManager>.Inst.bgmMute == false;
	}

	void ShowSound () {
		toggleSound.value = GSingletonMono<PUserManager>.Inst.sfxMute == false;
	}

	void ShowPush () {
		togglePush.value = GSingletonMono<PUserManager>.Inst.push;
	}

    public void OnClose () {
		gameObject.SetActive(false);
	}

	public void OnMusicToggle () {
		// Writes the inverted toggle value back as the mute flag, then re-reads it so the toggle
		// matches what was stored.
		GSingletonMono<PUserManager>.Inst.bgmMute = (toggleMusic.value == false);
		ShowMusic();
	}

	public void OnSoundToggle () {
		GSingletonMono<PUserManager>.Inst.sfxMute = (toggleSound.value == false);
		ShowSound();
	}

	public void OnPushToggle () {
		GSingletonMono<PUserManager>.Inst.push = togglePush.value;
		// Turning push on asks each of the three managers to schedule its notifications again.
		// Turning it off removes every scheduled notification.
		if (GSingletonMono<PUserManager>.Inst.push) {
			GSingletonMono<PUserManager>.Inst.Notification();
			GSingletonMono<PLabManager>.Inst.Notification();
			GSingletonMono<PBattleZoneManager>.Inst.Notification();
		} else {
			GSingletonMono<GVBNotificationManager>.Inst.RemoveAll();
		}
        // Tapjoy gets the opposite flag: it is told to disable push when the user setting is
        // false.
        Tapjoy.SetPushNotificationDisabled(GSingletonMono<PUserManager>.Inst.push == false);
    }

    public void OnAchivement()
    {
        // If not signed in, this method stores itself and retries from OnGameServieLoginCB after a
        // successful login.
        if (false == GSingletonMono<GVBGameServicesManager>.Inst.authenticated)
        {
            m_callbackLogin = OnAchivement;
            GSingletonMono<GVBGameServicesManager>.Inst.Login(OnGameServieLoginCB);
            return;
        }

        GSingletonMono<GVBGameServicesManager>.Inst.ShowAchievementsUI();
    }

    public void OnLeaderBoard()
    {
        if (false == GSingletonMono<GVBGameServicesManager>.Inst.authenticated)
        {
            m_callbackLogin = OnLeaderBoard;
            GSingletonMono<GVBGameServicesManager>.Inst.Login(OnGameServieLoginCB);
            return;
        }

        GSingletonMono<GVBGameServicesManager>.Inst.ShowLeaderboardUIWithGlobalID("Leardboard", eLeaderboardTimeScope.ALL_TIME);
    }

    public void OnShare()
    {
        
    }

    public void OnLeaderBoardDonPush()
    {
        
    }

	public void OnGoCafe () {
		Application.OpenURL("https://community.example/petgame");
	}

    public void OnClickHungryCoupon()
    {
        GSingletonMono<PWorldMapUIManager>.Inst.uiPopupInputHungryCoupon.gameObject.SetActive(true);
    }

	public void LoadCloud () {
		if (GSingletonMono<GVBGameServicesManager>.Inst.authenticated == false) {
            m_callbackLogin = LoadCloud;
            GSingletonMono<GVBGameServicesManager>.Inst.Login(OnGameServieLoginCB);
			return;
		}
		// The type is set before the state, so the message label is already right when the Proceed
		// view is shown.
		GSingletonMono<PWorldMapUIManager>.Inst.uiPopupCloudService.type = PUIPopupCloudService.E_TYPE.Load;
		GSingletonMono<PWorldMapUIManager>.Inst.uiPopupCloudService.state = PUIPopupCloudService.E_STATE.Proceed;
		GSingletonMono<PWorldMapUIManager>.Inst.uiPopupCloudService.gameObject.SetActive(true);
		// OnCloudCB receives the result when the storage call finishes.
		GSingletonMono<PStorage>.Inst.LoadCloud(OnCloudCB);
	}

	public void SaveCloud () {
		if (GSingletonMono<GVBGameServicesManager>.Inst.authenticated == false) {
            m_callbackLogin = SaveCloud;
            GSingletonMono<GVBGameServicesManager>.Inst.Login(OnGameServieLoginCB);
			return;
		}
		GSingletonMono<PWorldMapUIManager>.Inst.uiPopupCloudService.type = PUIPopupCloudService.E_TYPE.Save;
		GSingletonMono<PWorldMapUIManager>.Inst.uiPopupCloudService.state = PUIPopupCloudService.E_STATE.Proceed;
		GSingletonMono<PWorldMapUIManager>.Inst.uiPopupCloudService.gameObject.SetActive(true);
		GSingletonMono<PStorage>.Inst.SaveCloud(OnCloudCB);
	}

	void OnCloudCB (bool success) {
		if (success) {
			GSingletonMono<PWorldMapUIManager>.Inst.uiPopupCloudService.state = PUIPopupCloudService.E_STATE.Success;
		} else {
			GSingletonMono<PWorldMapUIManager>.Inst.uiPopupCloudService.state = PUIPopupCloudService.E_STATE.Fail;
		}
		GSingletonMono<PWorldMapUIManager>.Inst.uiPopupCloudService.gameObject.SetActive(true);
		// After a save, only the result is logged.
		if (GSingletonMono<PWorldMapUIManager>.Inst.uiPopupCloudService.type == PUIPopupCloudService.E_TYPE.Save) {
			GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Contents", "CloudService", "Save", success ? 1 : 0);
		} else {
			// After a load, the user data has changed. Old notifications are dropped, the push
			// toggle is re-read from the loaded data, and OnPushToggle re-applies it. ShowPush
			// must run first, because OnPushToggle reads the toggle value.
			GSingletonMono<GVBNotificationManager>.Inst.RemoveAll();
			ShowPush();
			OnPushToggle();
			GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Contents", "CloudService", "Load", success ? 1 : 0);
		}
	}

    /// <summary>
    /// Holds one pending action at a time; each new login request overwrites it. A failed login
    /// does not run it and does not clear it.
    /// </summary>
    System.Action m_callbackLogin;
    void OnGameServieLoginCB(bool success, string error)
    {
        if (success && null != m_callbackLogin)
        {
            m_callbackLogin();
        }
    }

	public void OnQuit() {
		SceneManager.LoadScene("Intro");
	}
}
