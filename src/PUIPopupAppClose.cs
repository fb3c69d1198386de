using UnityEngine;

public class PUIPopupAppClose : PUIBase {
	override public void OnEnable () {
		base.OnEnable();
		// Registers this popup so the back key calls OnNo; OnDisable pops it, so every activation
		// must be paired with a deactivation or the escape stack keeps a stale entry.
		GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnNo");
	}

	void OnDisable () {
		GSingletonMono<PEscapeManager>.Inst.Pop(gameObject);
	}

	/// <summary>
	/// Confirming quits the application outright; nothing is saved here first.
	/// </summary>
	public void OnYes () {
		Application.Quit();
	}

	public void OnNo () {
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Shares only when a Facebook session exists; otherwise it opens the connect prompt instead.
	/// Thai and any unlisted language use the same English text as the default case.
	/// </summary>
	public void OnClickShare () {
        if (GSingletonMono<GFaceBookManager>.Inst.connected == true)
        {
            switch (Localization.language)
            {
                case "Korean":
                    {
                        GSingletonMono<GFaceBookManager>.Inst.ShareLink("https://www.facebook.com/games/?fbs=-1&app_id=YOUR_FACEBOOK_APP_ID", "펫 크러쉬 좀비", "게임하는데 스트레스 받을 필요 있나요?!", "https://link.example/petgame", OnFaceBookShareCB);
                    }
                    break;
                case "Japanese":
                    {
                        GSingletonMono<GFaceBookManager>.Inst.ShareLink("https://www.facebook.com/games/?fbs=-1&app_id=YOUR_FACEBOOK_APP_ID", "ペットクラッシュゾンビ", "あなたは遊ぶためにストレスを感じる必要がありますか?", "https://link.example/petgame", OnFaceBookShareCB);
                    }
                    break;
                case "Chinese":
                    {
                        GSingletonMono<GFaceBookManager>.Inst.ShareLink("https://www.facebook.com/games/?fbs=-1&app_id=YOUR_FACEBOOK_APP_ID", "宠物压碎僵尸", "你需要强调玩吗?", "https://link.example/petgame", OnFaceBookShareCB);
                    }
                    break;
                case "Portuguese":
                    {
                        GSingletonMono<GFaceBookManager>.Inst.ShareLink("https://www.facebook.com/games/?fbs=-1&app_id=YOUR_FACEBOOK_APP_ID", "Pet Crush Zombie", "Você precisa ser estressado para jogar?", "https://link.example/petgame", OnFaceBookShareCB);
                    }
                    break;
                case "Thai":
                    {
                        GSingletonMono<GFaceBookManager>.Inst.ShareLink("https://www.facebook.com/games/?fbs=-1&app_id=YOUR_FACEBOOK_APP_ID", "Pet Crush Zombie", "Do you need to be stressed to play game?", "https://link.example/petgame", OnFaceBookShareCB);
                    }
                    break;
                default:
                    {
                        GSingletonMono<GFaceBookManager>.Inst.ShareLink("https://www.facebook.com/games/?fbs=-1&app_id=YOUR_FACEBOOK_APP_ID", "Pet Crush Zombie", "Do you need to be stressed to play game?", "https://link.example/petgame", OnFaceBookShareCB);
                    }
                    break;
                        
            }
            
        }
        else
        {
            GSingletonMono<PWorldMapUIManager>.Inst.uiPopupFBNeedConnection.gameObject.SetActive(true);
        }
	}

	/// <summary>
	/// A cancelled share or one that reports any error text shows nothing; the shared popup appears
	/// only when neither holds.
	/// </summary>
	void OnFaceBookShareCB (string postID, string error, bool IsCancelled) {
		if (IsCancelled == true || string.IsNullOrEmpty(error) == false)
		{
			return;
		}

		GSingletonMono<PWorldMapUIManager>.Inst.uiPopupFBShared.gameObject.SetActive(true);
	}
}
