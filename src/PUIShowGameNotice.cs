/*
 * Notice panel that registers its close handler with the escape manager while active, shows a
 * version-stamped title, and offers store-review and web-page buttons.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public class PUIShowGameNotice : PUIBase
{
	public UILabel updateTitle;

	public void OnClose()
	{
		gameObject.SetActive(false);

	}

	void OnDisable()
	{
		// Undoes the Push in OnEnable, so the escape stack no longer holds this hidden panel.
		GSingletonMono<PEscapeManager>.Inst.Pop(gameObject);

	}

	public override void OnEnable()
	{
		base.OnEnable();
		GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnClose");
		
		updateTitle.text = string.Format(Localization.Get("GameNotice1_Title"), UnityEngine.Application.version);

	}

	public void appReview()
	{
		NPBinding.Utility.OpenStoreLink(NPSettings.Application.StoreIdentifier);
	}

	public void OpenFBPage () {
		UnityEngine.Application.OpenURL("https://www.facebook.com/examplestudio.page/");	
	}

	public void OpenCafe () {
		UnityEngine.Application.OpenURL("http://cafe.naver.com/examplecafe");	
	}

}
