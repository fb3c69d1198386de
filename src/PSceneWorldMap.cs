/*
 * Starts the world map scene. It logs the visit, plays its music, and initializes the map UI and
 * manager. It then asks Tapjoy to show the world map placement, plus the level-clear one when a
 * follow-up popup is pending. The map manager is enabled and disabled along with this object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PSceneWorldMap : MonoBehaviour
{
    public GameObject rightHudGrid;

   [Header("Date for iOS Coupon Btn Activation")]
   public string iOSCouponStartDay;

	// Use this for initialization
	void Awake ()
    {
	}

    private void Start()
    {
        Debug.Log("PSceneWorldMap:Start()");
        GGoogleAnalyticsManager.Inst.Log("Worldmap", "Worldmap");
		GSoundManager.Inst.AddBGM( "Sounds/Bgm/Bgm(Worldmap)" ) ;		

        PWorldMapUIManager.Inst.Init();
        PWorldMapManager.Inst.Init();

        GTapJoyManager.Inst.ShowPlacement(PConfig.TAPJOY_WORLDMAP);

        if (true == PWorldMapManager.Inst.nextPopup)
        {
            GTapJoyManager.Inst.ShowPlacement(PConfig.TAPJOY_LEVEL_CLEAR);
        }


        rightHudGrid.GetComponent<UIGrid>().enabled = true;
    }

    void OnEnable()
    {
        PWorldMapManager.Inst.enabled = true ;
    }

    void OnDisable()
    {
        PWorldMapManager.Inst.enabled = false ;
    }
}
