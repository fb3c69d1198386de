using UnityEngine;

/// <summary>
/// Help overlay that destroys itself when its tween ends, so it can't be shown again without a new
/// instance.
/// </summary>
public class PUIWorldMapHelp : PUIBase
{
	/**
	 @brief 트위닝 애니메이션 종료시 들어온 CallBack
	*/
	public void OnTweenEndAnimation()
	{
		// 자기자신 삭제
		Destroy(gameObject);
	}
}
