/*
 * Notice popup that registers OnClose with PEscapeManager while shown and puts the application
 * version in its title. On request it opens one of several notice detail popups held by
 * PWorldMapUIManager.
 */
using UnityEngine;

public class PUIPopupGameNotice : PUIBase
{

	public GameObject  gridList;
	public UILabel updateTile;

    public void OnClose()
    {
        this.gameObject.SetActive(false);

        GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Contents", "GameNotice", "Close GameNotice", 0); 
    }

    /// <summary>
    /// Pairs with the Push in OnEnable, so the back key stops targeting this popup once it is
    /// hidden.
    /// </summary>
    void OnDisable()
    {
        GSingletonMono<PEscapeManager>.Inst.Pop(this.gameObject);
    }

    public override void OnEnable()
    {
        base.OnEnable();
        GSingletonMono<PEscapeManager>.Inst.Push(this.gameObject, "OnClose");

		gridList.GetComponent<UIGrid>().enabled = true;

		// GameNotice1_Title is a format string whose {0} receives Application.version.
		updateTile.text = string.Format(Localization.Get("GameNotice1_Title"), Application.version);
    }


    public void ShowGameNotice_BerryLevel()
    {
        GSingletonMono<PWorldMapUIManager>.Inst.uiShowGameNotice_BerryLevel.gameObject.SetActive(true);
    }
    public void ShowGameNotice_FB()
    {
        GSingletonMono<PWorldMapUIManager>.Inst.uiShowGameNotice_FB.gameObject.SetActive(true);
    }
    public void ShowGameNotice_Update()
    {
        GSingletonMono<PWorldMapUIManager>.Inst.uiShowGameNotice_Update.gameObject.SetActive(true);
    }


    public void ShowGameNotice_EndEvent()
    {
        GSingletonMono<PWorldMapUIManager>.Inst.uiShowGameNotice_EndEvent.gameObject.SetActive(true);
    }

    public void ShowGameNotice_StartEvent()
    {
        GSingletonMono<PWorldMapUIManager>.Inst.uiShowGameNotice_StartEvent.gameObject.SetActive(true);
    }
}
