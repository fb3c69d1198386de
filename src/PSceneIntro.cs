/*
 * Drives the intro scene. It sets display and notification options, then on the first visit runs
 * OnInit, which connects each service in turn and waits on its callbacks before marking loading
 * finished. Several counters and flags are filled by those callbacks and polled by the coroutine
 * or by Update. Update reveals the start buttons only once loading, login and billing have all
 * reported. The static g_IsLoaded survives scene reloads, so later visits skip loading and show
 * the buttons at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using VoxelBusters.NativePlugins;

public class PSceneIntro : MonoBehaviour
{
	public GameObject		goButtons ;
	public Animator			animatorButton ;
	public UILabel			uiLabelDesc ;
	public UILabel			uiLabelVer ;
	public GameObject		goWaiting ;

	private	static bool		g_IsLoaded = false ;

	public UIProgressBar	_LoadingBar;
	private bool			m_IsLoginCB ;
	private bool			m_IsBillingCB ;
	/// <summary>
	/// Counts the two achievement callbacks. A login failure sets it straight to 2 so the wait
	/// still ends.
	/// </summary>
	private int				m_nLoadedAchievement ;
	/// <summary>
	/// Same scheme for the two Facebook requests, or set to 2 at once when not connected.
	/// </summary>
	private int				m_nLoadedFaceBook ;
	private Coroutine		m_coroutine ;
	
	// Use this for initialization
	void Start ()
	{
		uiLabelVer.text = Application.version + "," + Localization.Get("deviceLang");
		
		GIgawManager.Inst.enabled = true;

		// Mobile builds run full screen at 60 fps. Other platforms run windowed with -1, the
		// platform's default frame rate.
		if (Application.platform == RuntimePlatform.Android
			|| Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Screen.fullScreen = true;
			Application.targetFrameRate = 60;
		}else{
			Screen.fullScreen = false;
			Application.targetFrameRate = -1;
		}
		
		GVBNotificationManager.Inst.enableRemote = true; 
		GVBNotificationManager.Inst.RegisterNotificationTypes(VoxelBusters.NativePlugins.NotificationType.Alert); 
		
		PEscapeManager.Inst.enabled = true ;
		GGoogleAnalyticsManager.Inst.Log( "Intro", "Intro" ) ;
		
		if( false == g_IsLoaded )
		{
			m_coroutine = StartCoroutine( OnInit() ) ;
		}
		else
		{
			// Callbacks never arrive on later visits, so both flags are set here to let Update
			// proceed.
			m_IsLoginCB = true ;
			m_IsBillingCB = true ;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Runs every frame once all three conditions hold, so the bar grows by 0.2 each frame and
		// the button trigger is set again each time.
		if( true == g_IsLoaded && true == m_IsLoginCB && true == m_IsBillingCB )
		{
			goButtons.SetActive( true ) ;
			_UpdateFacebookState() ;

			uiLabelDesc.text = Localization.Get("Intro_Greeting") ;
			_LoadingBar.value += 0.2f ;
		}
	}
	public void OnClickStart()
	{
		goWaiting.SetActive( true ) ;
		UnityEngine.SceneManagement.SceneManager.LoadScene("Map");
	}
	public void OnClickFBLogin()
	{
		GFaceBookManager.Inst.Login( OnFaceBookLoginCB, true ) ;
	}
	public void OnClickFBLogout()
	{
		GFaceBookManager.Inst.Logout() ;
		_UpdateFacebookState() ;
	}
	
	private void _UpdateFacebookState()
	{
		if( true == GFaceBookManager.Inst.connected )
		{
			animatorButton.SetTrigger( "FB Connected" ) ;
		}else{
			animatorButton.SetTrigger( "FB Logout" ) ;
		}
	}
	
	/// <summary>
	/// Each yield return null leaves one frame between steps. Steps that must finish before the
	/// next are awaited in loops on counters set by callbacks. Billing is not awaited here but
	/// gates the buttons through m_IsBillingCB.
	/// </summary>
	private IEnumerator OnInit()
	{
		// 화면 꺼짐을 방지.
		yield return new WaitForSeconds(0.1f) ;
		Screen.sleepTimeout = SleepTimeout.NeverSleep ;
		GFaceBookManager.Inst.enabled = true ;
		
		///////////////////////////
		// 게임 서비스에 연결.
		GVBGameServicesManager.Inst.Login( OnGameServieLoginCB, 10.0f ) ;
		
		uiLabelDesc.text = Localization.Get("IntroMsg1") ;
		_LoadingBar.value += 0.2f ;
		yield return null ;
		
		// Needs both achievement callbacks, or the failure path, before billing starts.
		while( 2 > m_nLoadedAchievement )
		{
			yield return null ;
		}
		
		///////////////////////////
		// 상점에 연결.
		GVBBillingManager.Inst.Init( OnBillingCB, 10.0f ) ;
		yield return null ;
		
		///////////////////////////
		// 설정 로드.
		while( true == PCsvManager.Inst.csv.Load() )
		{
			uiLabelDesc.text = Localization.Get("IntroMsg2") ;
			yield return null ;
		}
		_LoadingBar.value += 0.2f ;
		///////////////////////////
		// 유저 정보 읽기.
		PStorage.Inst.Load() ;
		uiLabelDesc.text = Localization.Get("IntroMsg3") ;
		_LoadingBar.value += 0.2f ;
		yield return null ;
		
		
		///////////////////////////
		// TapJoy
		if( false == GTapJoyManager.Inst.connected )
		{
			GTapJoyManager.Inst.InitSDK(PConfig.TAPJOY_SDK_KEY, OnTapJoyInitSDKCB) ;
		}
		yield return null ;
		
		///////////////////////////
		// 월드맵 생성 대기.
		PWorldMapManager.Inst.enabled = true ;
		yield return null ;
		
		///////////////////////////
		// 광고 시작.
		GAdmobManager.Inst.RequestAds() ;
		uiLabelDesc.text = Localization.Get("IntroMsg4") ;
		_LoadingBar.value += 0.2f ;
		yield return null ;
		

		///////////////////////////
		// 페이스북 메세지 및 친구 정보 읽기
		if( true == GFaceBookManager.Inst.connected )
		{
			m_nLoadedFaceBook = 0 ;
			GFaceBookManager.Inst.GetMyInfo( OnFaceBookCB ) ;
			GFaceBookManager.Inst.LoadFriend( OnFaceBookCB ) ;
		}else{
			m_nLoadedFaceBook = 2 ;
		}

		while( 2 > m_nLoadedFaceBook )
		{
			yield return null ;
		}

		m_coroutine = null ;
		// Set last, after the Facebook wait, so Update shows nothing until every awaited step
		// above is done.
		g_IsLoaded = true ;
		uiLabelVer.text = Application.version + "," + Localization.Get("deviceLang");
	}
	
	/// <summary>
	/// m_IsLoginCB is set for both outcomes. On success the user id comes from the game service
	/// account; on failure the device identifier is used.
	/// </summary>
	private void OnGameServieLoginCB( bool success, string error )
	{
		m_IsLoginCB = true ;
		if( true == success )
		{
			GVBGameServicesManager.Inst.LoadAchievements( OnGameServieLoadAchievementsCB ) ;
			GVBGameServicesManager.Inst.LoadAchievementDescriptions( OnGameServieLoadAchievementsCB ) ;
			GIgawManager.Inst.SetUserID( NPBinding.GameServices.LocalUser.Identifier );
		}
		else
		{
			m_nLoadedAchievement = 2 ;
			GIgawManager.Inst.SetUserID( SystemInfo.deviceUniqueIdentifier );
		}
	}
	private void OnGameServieLoadAchievementsCB( bool error )
	{
		m_nLoadedAchievement++ ;
	}
	private void OnBillingCB( bool success )
	{
		m_IsBillingCB = true ;
	}
	private void OnFaceBookCB( string error, bool IsCancelled )
	{
		m_nLoadedFaceBook++ ;
	}
	/// <summary>
	/// A cancel or any non-empty error counts as failure. The popup is shown in both cases,
	/// carrying the result.
	/// </summary>
	private void OnFaceBookLoginCB( string error, bool IsCancelled )
	{
		if( true == IsCancelled || false == string.IsNullOrEmpty(error) )
		{
			PWorldMapUIManager.Inst.uiPopupFBConnectCheck.success = false ;
		}else{
			PWorldMapUIManager.Inst.uiPopupFBConnectCheck.success = true ;
		}

		PWorldMapUIManager.Inst.uiPopupFBConnectCheck.gameObject.SetActive( true ) ;
	}
	/// <summary>
	/// Runs after the connect, which AddPlacement requires. Each named placement starts loading
	/// here.
	/// </summary>
	private void OnTapJoyInitSDKCB( bool error )
	{
		if( true == error ){
			Debug.Log( "TapJoy Init SDK Error" ) ;
		}else{
			GTapJoyManager.Inst.AddPlacement(PConfig.TAPJOY_OFFERWALL) ;
			GTapJoyManager.Inst.AddPlacement(PConfig.TAPJOY_CLOSE_BERRY_SHOP) ;
			GTapJoyManager.Inst.AddPlacement(PConfig.TAPJOY_WORLDMAP) ;
			GTapJoyManager.Inst.AddPlacement(PConfig.TAPJOY_LEVEL_CLEAR) ;
			GTapJoyManager.Inst.AddPlacement(PConfig.TAPJOY_LEVEL_6) ;
			GTapJoyManager.Inst.AddPlacement(PConfig.TAPJOY_LEVEL_20) ;
			GTapJoyManager.Inst.AddPlacement(PConfig.TAPJOY_LEVEL_35) ;
		}
	}
}
