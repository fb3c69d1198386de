/*
 * Progress and result popup for cloud save or load. Its type and state setters only act when the
 * value changes; each type sets the message label, and each state shows exactly one of three
 * views. The Total defaults ensure the first assignment always takes effect. OnClickOK reloads the
 * world map after a successful load. OnClickRetry repeats the last operation through the options
 * popup, which checks the login again.
 */
using UnityEngine;

public class PUIPopupCloudService : PUIBase {
	public enum E_TYPE
	{
		Load,
		Save,

		Total,
	}

	public enum E_STATE
	{
		Proceed,
		Fail,
		Success,

		Total,
	}

	public UILabel uiLabelMsg;
	public GameObject goProceed;
	public GameObject goCloudFail;
	public GameObject goCloudSuccess;

	E_TYPE m_eType = E_TYPE.Total;
	public E_TYPE type {
		get {
			return m_eType;
		}
		set {
			if (m_eType != value) {
				m_eType = value;
				switch(m_eType) {
				case E_TYPE.Load: uiLabelMsg.text = Localization.Get("Cloud_load"); break;
				case E_TYPE.Save: uiLabelMsg.text = Localization.Get("Cloud_save"); break;
				}
			}
		}
	}

	E_STATE m_eState = E_STATE.Total;
	public E_STATE state {
		set {
			if (m_eState != value) {
				m_eState = value;
				switch (m_eState) {
				case E_STATE.Proceed:	goProceed.SetActive(true);	goCloudFail.SetActive(false);	goCloudSuccess.SetActive(false);		break;
				case E_STATE.Fail:		goProceed.SetActive(false);	goCloudFail.SetActive(true);	goCloudSuccess.SetActive(false);		break;
				case E_STATE.Success:	goProceed.SetActive(false);	goCloudFail.SetActive(false);	goCloudSuccess.SetActive(true);		break;
				}
			}
		}
	}

	public void OnClickOK() {
		gameObject.SetActive(false);
		// Only a successful load replaces the game data, so only then is the world map reset and
		// initialised again.
		if (m_eState == E_STATE.Success && E_TYPE.Load == m_eType) {
			GSingletonMono<PWorldMapManager>.Inst.Reset();
			GSingletonMono<PWorldMapManager>.Inst.Init();
		}
	}

	public void OnClickRetry () {
		gameObject.SetActive(false);
		switch (m_eType) {
		case E_TYPE.Load:GSingletonMono<PWorldMapUIManager>.Inst.uiPopupAppOption.LoadCloud();	break;
		case E_TYPE.Save:GSingletonMono<PWorldMapUIManager>.Inst.uiPopupAppOption.SaveCloud();	break;
		}
	}
}
