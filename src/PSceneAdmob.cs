/*
 * On entry, shows an interstitial only after a failed stage and otherwise waits 0.1 seconds;
 * either way it then loads the Map scene, ignoring the ad's error flag.
 */
using UnityEngine;
using System.Collections;

public class PSceneAdmob : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
		if( true == PUserManager.Inst.StageFailed ){
			GAdmobManager.Inst.ShowInterstitial( OnAdmobCompleteCB ) ;
		}else{
			StartCoroutine( OnNextScene() ) ;
		}
	}

	private void OnAdmobCompleteCB( bool error )
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene("Map");
	}

	private IEnumerator OnNextScene()
	{
		yield return new WaitForSeconds(0.1f);
		OnAdmobCompleteCB(false);
	}
}
