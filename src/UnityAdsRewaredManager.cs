/*
 * Shows the Unity Ads "rewardedVideo" placement and reports the outcome to one stored callback.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsRewaredManager : GSingletonMono<UnityAdsRewaredManager>
{
	/// <summary>
	/// error is false only for a finished ad, and nRewardQnt is always passed as 0.
	/// </summary>
	public delegate void funcReward( bool error, int nRewardQnt ) ;
	private funcReward	m_callbackReward = null ;

	/// <summary>
	/// When no ad is ready, the callback is called at once with (true, 0) and nothing is shown.
	/// Each call replaces the previous callback.
	/// </summary>
	public void ShowRewardedAd(funcReward onCallback)
	{
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			m_callbackReward = onCallback ;
            Advertisement.Show("rewardedVideo", options);
		}
		else
		{
			m_callbackReward = onCallback ;
			if( null != m_callbackReward ){
				m_callbackReward(true, 0) ;
			}
		}
	}

	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
			case ShowResult.Finished:
				Debug.Log("The ad was successfully shown.");
				if( null != m_callbackReward ){
					m_callbackReward(false, 0) ;
				}
				break;
			case ShowResult.Skipped:
				Debug.Log("The ad was skipped before reaching the end.");
				if( null != m_callbackReward ){
					m_callbackReward(true, 0) ;
				}
				break;
			case ShowResult.Failed:
				Debug.LogError("The ad failed to be shown.");
				if( null != m_callbackReward ){
					m_callbackReward(true, 0) ;
				}
				break;
		}
	}
}
