/*
 * Adapts the NPBinding cloud key-value store to typed getters with defaults and setters, and
 * relays the store's two events to the public callbacks. OnEnable subscribes the handlers and
 * OnDisable removes them, so the callbacks fire only while this component is enabled. Ints are
 * stored as longs and floats as doubles, then narrowed back when read.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Wraps the Voxel Busters cloud key-value store with the same Get/Set names as GCryptPlayerPrefs,
/// so a manager writes either one with the same 'pvz_...' keys. Synchronise answers through
/// callbackSynchronise; it only syncs while isEnabledCloudService is on, and answers false
/// otherwise.
/// </summary>
public class GVBCloudServiceManager : GSingletonMono<GVBCloudServiceManager>
{
    public System.Action<bool> callbackSynchronise;
    /// <summary>
    /// Receives only the reason of a change made elsewhere; the changed keys are not passed on.
    /// </summary>
    public System.Action<eCloudDataStoreValueChangeReason> callbackChanged;

    /// <summary>
    /// An auto-property that starts false, so Synchronise answers false until it is set to true.
    /// </summary>
    public bool isEnabledCloudService { get; set; }

    void OnEnable()
    {
        CloudServices.KeyValueStoreDidSynchroniseEvent      += OnDidSynchronise;
        CloudServices.KeyValueStoreDidChangeExternallyEvent += OnDidChangeExternally;
    }

    void OnDisable()
    {
        CloudServices.KeyValueStoreDidSynchroniseEvent      -= OnDidSynchronise;
        CloudServices.KeyValueStoreDidChangeExternallyEvent -= OnDidChangeExternally;
    }

    public void Init()
    {
        NPBinding.CloudServices.Initialise();
    }

    public void Synchronise()
    {
        if (false == isEnabledCloudService)
        {
            // Called directly, so the false answer reaches callbackSynchronise before Synchronise
            // returns, not later through the store's event.
            OnDidSynchronise(false);
            return;
        }
        NPBinding.CloudServices.Synchronise();
    }

    public bool GetBool(string key, bool defaultValue)
    {
        return NPBinding.CloudServices.HasKey(key) ? NPBinding.CloudServices.GetBool(key) : defaultValue;
    }

    public void SetBool(string key, bool value)
    {
        NPBinding.CloudServices.SetBool(key, value);
    }

    public int GetInt(string key, int defaultValue)
    {
        // The stored long is cast to int in an unchecked context, so a value outside int range
        // keeps only its low 32 bits.
        return NPBinding.CloudServices.HasKey(key) ? (int)NPBinding.CloudServices.GetLong(key) : defaultValue;
    }

    public void SetInt(string key, int value)
    {
        NPBinding.CloudServices.SetLong(key, value);
    }

    public float GetFloat(string key, float defaultValue)
    {
        // The double is narrowed to float, so the value read back keeps only float precision.
        return NPBinding.CloudServices.HasKey(key) ? (float)NPBinding.CloudServices.GetDouble(key) : defaultValue;
    }

    public void SetFloat(string key, float value)
    {
        NPBinding.CloudServices.SetDouble(key, value);
    }

    public string GetString(string key, string defaultValue)
    {
        return NPBinding.CloudServices.HasKey(key) ? NPBinding.CloudServices.GetString(key) : defaultValue;
    }

    public void SetString(string key, string value)
    {
        NPBinding.CloudServices.SetString(key, value);
    }

    /// <summary>
    /// A key never stored gives an empty list.
    /// </summary>
    public List<string> GetList(string key)
    {
        List<string> list = new List<string>();
        IList values = NPBinding.CloudServices.GetList(key);
        if (null != values)
        {
            foreach (object value in values)
                list.Add(null == value ? string.Empty : value.ToString());
        }
        return list;
    }

    public void SetList(string key, List<string> list)
    {
        NPBinding.CloudServices.SetList(key, list);
    }

    void OnDidSynchronise(bool success)
    {
        if (null != callbackSynchronise)
            callbackSynchronise(success);
    }

    /// <summary>
    /// The changedKeys array is not used here.
    /// </summary>
    void OnDidChangeExternally(eCloudDataStoreValueChangeReason reason, string[] changedKeys)
    {
        if (null != callbackChanged)
            callbackChanged(reason);
    }
}
