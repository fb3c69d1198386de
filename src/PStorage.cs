/*
 * Coordinates saving and loading of the game's manager singletons, both locally and through the
 * cloud key-value service. FixedUpdate calls Save every step and flushes GCryptPlayerPrefs only
 * when a manager reports a change. LoadCloud and SaveCloud start a cloud sync whose result arrives
 * in OnDidSynchroniseCB. That callback applies cloud data only after a successful LoadCloud,
 * re-enables the component and reports success through the stored callback. m_IsReload and enabled
 * carry state from the start of a sync to its completion.
 */
using UnityEngine;
using System;
using VoxelBusters.NativePlugins;

public class PStorage : GSingletonMono<PStorage>
{   
    /// <summary>
    /// Reduces to whether GVBGameServicesManager reports the player as authenticated.
    /// </summary>
    public  bool    enableCloud     { get { return (true && GSingletonMono<GVBGameServicesManager>.Inst.authenticated); } }
    private System.Action<bool> m_callbackCloud;    
    /// <summary>
    /// True from LoadCloud until the sync callback, marking that the pending sync should load cloud
    /// data.
    /// </summary>
    private bool   m_IsReload;
 
    // : Update
    private void FixedUpdate()
    {
        // Runs every physics step; while the component is disabled Unity skips this method, so no
        // autosave happens.
        if (Save()) {
            GCryptPlayerPrefs.Save();
            Debug.Log("Save");
        }
    }

    //  : 초기화
    public override void Awake()
    {
        base.Awake();
        // Assigning replaces any earlier callbacks on the cloud manager, so sync results and store
        // changes arrive here.
        GSingletonMono<GVBCloudServiceManager>.Inst.callbackSynchronise     = OnDidSynchroniseCB;
        GSingletonMono<GVBCloudServiceManager>.Inst.callbackChanged         = OnKeyValueStoreChangedCB;
    }

	// : 로드
	public void Load()
	{
	    GSingletonMono<PUserManager>.Inst.Load(false);
	    GSingletonMono<PWorldMapManager>.Inst.Load(false);
	    GSingletonMono<PBattleZoneManager>.Inst.Load(false);
	    GSingletonMono<PItemManager>.Inst.Load(false);
	    GSingletonMono<PLabManager>.Inst.Load(false);
	    GSingletonMono<PQuestManager>.Inst.Load(false);
	    GSingletonMono<PShopManager>.Inst.Load(false);
	    GSingletonMono<PMailBoxManager>.Inst.Load(false);
	    GSingletonMono<PTutorialManager>.Inst.Load(false);
        // Load also reads PGameEventManager, while Save, SaveCloud and _LoadCloud cover only the
        // other nine managers.
        GSingletonMono<PGameEventManager>.Inst.Load(false);
	}
	
	// : 저장
	public bool Save()
	{
        bool updated_key_store = false;
	    // Each manager's Save sits in its own if, so all nine are called even after one reports a
	    // change.
	    if (GSingletonMono<PUserManager>.Inst.Save(false)) {
            updated_key_store = true;
        }
	    if (GSingletonMono<PWorldMapManager>.Inst.Save(false)) {
            updated_key_store = true;
        }
	    if (GSingletonMono<PBattleZoneManager>.Inst.Save(false)) {
            updated_key_store = true;
        }
	    if (GSingletonMono<PItemManager>.Inst.Save(false)) {
            updated_key_store = true;
        }
	    if (GSingletonMono<PLabManager>.Inst.Save(false)) {
            updated_key_store = true;
        }
	    if (GSingletonMono<PQuestManager>.Inst.Save(false)) {
            updated_key_store = true;
        }
	    if (GSingletonMono<PShopManager>.Inst.Save(false)) {
            updated_key_store = true;
        }
	    if (GSingletonMono<PMailBoxManager>.Inst.Save(false)) {
            updated_key_store = true;
        }
	    if (GSingletonMono<PTutorialManager>.Inst.Save(false)) {
            updated_key_store = true;
        }
        return (updated_key_store);
	}

    // : 클라우드 로드
    public bool LoadCloud(System.Action<bool> callbackCloud)
    {
        if (false == enableCloud) {
            return (false);
        }        
        // While a load sync is pending, a second call returns true without storing its callback or
        // starting another sync.
        if (m_IsReload) {
            return (true);
        }

        // : 초기 Storage 저장
        GSingletonMono<GVBCloudServiceManager>.Inst.Init();
        GSingletonMono<GVBCloudServiceManager>.Inst.isEnabledCloudService = true;

        // : CallBack
        m_callbackCloud = callbackCloud;
        // Disabling stops FixedUpdate's autosave until OnDidSynchroniseCB re-enables the
        // component, so local saves cannot run while cloud data is on its way.
        enabled = false;
        m_IsReload = true;
        
        // : 동기화
        GSingletonMono<GVBCloudServiceManager>.Inst.Synchronise();
        return (true);
    }

    // : 클라우드 저장
    public bool SaveCloud(System.Action<bool> callbackCloud)
    {
        if (false == enableCloud) {
            return (false);
        }        

        // : 초기 Storage 저장
        GSingletonMono<GVBCloudServiceManager>.Inst.Init();
        GSingletonMono<GVBCloudServiceManager>.Inst.isEnabledCloudService = true;

        // : CallBack
        m_callbackCloud = callbackCloud;
        
        // : 강제로 저장후 동기화
        GSingletonMono<PUserManager>.Inst.Save(true);
        GSingletonMono<PWorldMapManager>.Inst.Save(true);
	    GSingletonMono<PBattleZoneManager>.Inst.Save(true);
	    GSingletonMono<PItemManager>.Inst.Save(true);
	    GSingletonMono<PLabManager>.Inst.Save(true);
	    GSingletonMono<PQuestManager>.Inst.Save(true);
	    GSingletonMono<PShopManager>.Inst.Save(true);
	    GSingletonMono<PMailBoxManager>.Inst.Save(true);
	    GSingletonMono<PTutorialManager>.Inst.Save(true);

        // : 동기화
        GSingletonMono<GVBCloudServiceManager>.Inst.Synchronise();
        return (true);
    }

    // : 클라우드 데이터 로드
    private void _LoadCloud()
    {
        GSingletonMono<PUserManager>.Inst.Load(true);
        GSingletonMono<PWorldMapManager>.Inst.Load(true);
        GSingletonMono<PBattleZoneManager>.Inst.Load(true);
        GSingletonMono<PItemManager>.Inst.Load(true);
        GSingletonMono<PLabManager>.Inst.Load(true);
        GSingletonMono<PQuestManager>.Inst.Load(true);
        GSingletonMono<PShopManager>.Inst.Load(true);
        GSingletonMono<PMailBoxManager>.Inst.Load(true);
        GSingletonMono<PTutorialManager>.Inst.Load(true);
    }

    // : 동기화 완료
    public void OnDidSynchroniseCB(bool success)
    {
        Debug.Log("OnDidSynchroniseCB success=" + success);
        enabled = true;
        // Only a successful sync started by LoadCloud applies cloud data; a failed one clears
        // m_IsReload too, so a later LoadCloud syncs again.
        if (success && m_IsReload) { 
            _LoadCloud(); 
        }
        m_IsReload = false;
        if (null != m_callbackCloud) {
            m_callbackCloud(success);
        }
        // The cloud service is switched off after every sync and turned back on by the next
        // LoadCloud or SaveCloud.
        GSingletonMono<GVBCloudServiceManager>.Inst.isEnabledCloudService = false;
    }

    // : 클라우드 자료 변경
    public void OnKeyValueStoreChangedCB(eCloudDataStoreValueChangeReason _reason)
    {
        // Changes pushed from the cloud store are only logged, not applied.
        Debug.Log("OnKeyValueStoreChangedCB _reason="+_reason); 
    }
    
}
