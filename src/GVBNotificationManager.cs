/*
 * Schedules and cancels local notifications and switches remote-notification registration through
 * NPBinding.NotificationService, as one singleton component. Notifications are cleared on Awake
 * and each time the app resumes from pause, and remote registration is turned off on quit. Add
 * builds a one-shot CrossPlatformNotification through _CreateNotification, schedules it via _Add
 * and returns the service's string result, while Remove and RemoveAll cancel scheduled ones.
 * OnEnable and OnDisable attach and detach this object's handlers on the service's static events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;

public class GVBNotificationManager : GSingletonMono<GVBNotificationManager>
{
    #region implementation
    #region member variables
    /// <summary>
    /// Last value given to enableRemote; it starts false, so nothing is registered until
    /// enableRemote is set to true.
    /// </summary>
    bool m_IsEnableRemote = false;
    #endregion

    /// <summary>
    /// Write-only switch that acts only on a change: setting the current value again makes no
    /// plugin call.
    /// </summary>
    public bool enableRemote {
        set {
            if (this.m_IsEnableRemote != value) {
                // The branch tests the old value, so false-to-true registers and true-to-false
                // unregisters; the flag is updated only after the plugin call.
                if (false == this.m_IsEnableRemote) {
                    NPBinding.NotificationService.RegisterForRemoteNotifications();
                } else {
                    NPBinding.NotificationService.UnregisterForRemoteNotifications();
                }

                this.m_IsEnableRemote = value;
            }
        }
    }

    #region unity functions
    public override void Awake()
    {
        base.Awake();

        // Clear all the notifications.
        NPBinding.NotificationService.ClearNotifications();
    }

    void OnApplicationPause(bool pause)
    {
        // Clears only on resume (pause false); going to the background leaves notifications alone.
        if (false == pause) {
            // Clear all the notifications.
            NPBinding.NotificationService.ClearNotifications();
        }
    }
    void OnApplicationQuit() {
        // Goes through the setter, so remote notifications are unregistered only if they were
        // enabled.
        enableRemote = false;
    }

    /// <summary>
    /// Subscriptions on static events must be removed in OnDisable, or the service keeps a
    /// reference to this component after it is disabled or destroyed.
    /// </summary>
    void OnEnable()
    {
        // Register for notification events
        NotificationService.DidFinishRegisterForRemoteNotificationEvent    += DidFinishRegisterForRemoteNotificationEvent;

        NotificationService.DidLaunchWithLocalNotificationEvent            += DidLaunchWithLocalNotificationEvent;
        NotificationService.DidLaunchWithRemoteNotificationEvent           += DidLaunchWithRemoteNotificationEvent;
        NotificationService.DidReceiveLocalNotificationEvent               += DidReceiveLocalNotificationEvent;
        NotificationService.DidReceiveRemoteNotificationEvent              += DidReceiveRemoteNotificationEvent;
    }

    void OnDisable()
    {
        // Unregister notification events
        NotificationService.DidFinishRegisterForRemoteNotificationEvent    -= DidFinishRegisterForRemoteNotificationEvent;

        NotificationService.DidLaunchWithLocalNotificationEvent            -= DidLaunchWithLocalNotificationEvent;
        NotificationService.DidLaunchWithRemoteNotificationEvent           -= DidLaunchWithRemoteNotificationEvent;
        NotificationService.DidReceiveLocalNotificationEvent               -= DidReceiveLocalNotificationEvent;
        NotificationService.DidReceiveRemoteNotificationEvent              -= DidReceiveRemoteNotificationEvent;
    }
    #endregion

    public string Add(string _icon, string _sound, string _title, string _text, string _alertBody, string _data, long _fireAfterSec)
    {
        // Example: _fireAfterSec = 3600 fires about one hour after this call, with no repeat.
        CrossPlatformNotification _notification = _CreateNotification(_icon, _sound, _title, _text, _alertBody, _data, _fireAfterSec, eNotificationRepeatInterval.NONE);
        return _Add(_notification);
    }

    public void Remove(string _notificationID)
    {
        NPBinding.NotificationService.CancelLocalNotification(_notificationID);
    }

    public void RemoveAll()
    {
        NPBinding.NotificationService.CancelAllLocalNotification();
    }

    public void RegisterNotificationTypes(NotificationType _notificationTypes)
    {
        NPBinding.NotificationService.RegisterNotificationTypes(_notificationTypes);
    }

    public NotificationType EnabledNotificationTypes()
    {
        return NPBinding.NotificationService.EnabledNotificationTypes();
    }
    #endregion

    #region private methods
    private string _Add(CrossPlatformNotification _notification)
    {
        // Returns the service's string for the scheduled notification unchanged.
        return NPBinding.NotificationService.ScheduleLocalNotification(_notification);
    }

    /// <summary>
    /// Local 노치는 push가 되지 않는다.
    /// </summary>
    private CrossPlatformNotification _CreateNotification(string _icon, string _sound, string _title, string _text, string _alertBody, string _data, long _fireAfterSec, eNotificationRepeatInterval _repeatInterval)
    {
        // _data is the only UserInfo entry, stored under the key "data".
        IDictionary _userInfo = new Dictionary<string, string>{ { "data", _data } };

        CrossPlatformNotification.iOSSpecificProperties _iOSProperties = new CrossPlatformNotification.iOSSpecificProperties();
        _iOSProperties.HasAction                                       = true;
        // _text serves both as the iOS action label and as the Android ticker text.
        _iOSProperties.AlertAction                                     = _text;

        CrossPlatformNotification.AndroidSpecificProperties _androidProperties = new CrossPlatformNotification.AndroidSpecificProperties();
        // _title and _icon are set only in the Android properties.
        _androidProperties.ContentTitle                                        = _title;
        _androidProperties.TickerText                                          = _text;
        _androidProperties.LargeIcon                                           = _icon;

        // FireDate uses local DateTime.Now, so 0 schedules for the current moment and a negative
        // value yields a time already past.
        return new CrossPlatformNotification{
            AlertBody                                                          = _alertBody,
            FireDate                                                           = System.DateTime.Now.AddSeconds(_fireAfterSec),
            RepeatInterval                                                     = _repeatInterval,
            SoundName                                                          = _sound,
            UserInfo                                                           = _userInfo,
            iOSProperties                                                      = _iOSProperties,
            AndroidProperties                                                  = _androidProperties
        };
    }
    #endregion

    #region events
    private void DidLaunchWithLocalNotificationEvent(CrossPlatformNotification _notification)
    {
    }

    private void DidLaunchWithRemoteNotificationEvent(CrossPlatformNotification _notification)
    {
    }

    private void DidReceiveLocalNotificationEvent(CrossPlatformNotification _notification)
    {
    }

    private void DidReceiveRemoteNotificationEvent(CrossPlatformNotification _notification)
    {
    }

    private void DidFinishRegisterForRemoteNotificationEvent(string _deviceToken, string _error)
    {
    }
    #endregion
}
