/*
 * Asks the user whether to quit the app. OnYes and OnNo are the two button handlers, and
 * OnClickShare posts a localized share link. While the popup is active, it is pushed on the escape
 * manager with the name of OnNo, so the back key closes it the same way the No button does.
 * Sharing only runs when the Facebook manager reports a connection; otherwise a popup asking the
 * user to connect is shown instead. The share result comes back through OnFaceBookShareCB.
 */
using UnityEngine;

public class PUIPopupAppClose : PUIBase {
	override public void OnEnable () {
		base.OnEnable();
		// Paired with the Pop in OnDisable, so the escape stack only holds this object while it is
		// visible.
		GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnNo");
	}

	void OnDisable () {
		GSingletonMono<PEscapeManager>.Inst.Pop(gameObject);
	}

	public void OnYes () {
		Application.Quit();
	}

	public void OnNo () {
		gameObject.SetActive(false);
	}

	public void OnClickShare () {
        if (GSingletonMono<GFaceBookManager>.Inst.connected == true)
        {
            // The language picks the title and description constants. Thai uses the English pair,
            // the same as the default branch.
            switch (Localization.language)
            {
                case "Korean":
                    {
                        GSingletonMono<GFaceBookManager>.Inst.ShareLink(PConfig.FB_URL, PConfig.FB_SHARE_TITLE_KR, PConfig.FB_SHARE_DESC_KR, "https://link.example/petgame", OnFaceBookShareCB);
                    }
                    break;
                case "Japanese":
                    {
                        GSingletonMono<GFaceBookManager>.Inst.ShareLink(PConfig.FB_URL, PConfig.FB_SHARE_TITLE_JP, PConfig.FB_SHARE_DESC_JP, "https://link.example/petgame", OnFaceBookShareCB);
                    }
                    break;
                case "Chinese":
                    {
                        GSingletonMono<GFaceBookManager>.Inst.ShareLink(PConfig.FB_URL, PConfig.FB_SHARE_TITLE_CN, PConfig.FB_SHARE_DESC_CN, "https://link.example/petgame", OnFaceBookShareCB);
                    }
                    break;
                case "Portuguese":
                    {
                        GSingletonMono<GFaceBookManager>.Inst.ShareLink(PConfig.FB_URL, PConfig.FB_SHARE_TITLE_BR, PConfig.FB_SHARE_DESC_BR, "https://link.example/petgame", OnFaceBookShareCB);
                    }
                    break;
                case "Thai":
                    {
                        GSingletonMono<GFaceBookManager>.Inst.ShareLink(PConfig.FB_URL, PConfig.FB_SHARE_TITLE_EN, PConfig.FB_SHARE_DESC_EN, "https://link.example/petgame", OnFaceBookShareCB);
                    }
                    break;
                default:
                    {
                        GSingletonMono<GFaceBookManager>.Inst.ShareLink(PConfig.FB_URL, PConfig.FB_SHARE_TITLE_EN, PConfig.FB_SHARE_DESC_EN, "https://link.example/petgame", OnFaceBookShareCB);
                    }
                    break;
                        
            }
            
        }
        else
        {
            GSingletonMono<PWorldMapUIManager>.Inst.uiPopupFBNeedConnection.gameObject.SetActive(true);
        }
	}

	void OnFaceBookShareCB (string postID, string error, bool IsCancelled) {
		// A cancelled post or any non-empty error ends the flow silently. Only a completed share
		// opens the "shared" popup.
		if (IsCancelled == true || string.IsNullOrEmpty(error) == false)
		{
			return;
		}

		GSingletonMono<PWorldMapUIManager>.Inst.uiPopupFBShared.gameObject.SetActive(true);
	}
}
