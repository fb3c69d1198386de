// Stand-in for VoxelBusters NativePlugins' CrossPlatformNotification (SDK stand-in, see README): the
// plain description of a local notification (text, fire date, repeat, sound, user info, and the iOS and
// Android extras) that NotificationService keeps; nothing is shown.
using System;
using System.Collections;

namespace VoxelBusters.NativePlugins
{
    public enum eNotificationRepeatInterval { NONE = 0, MINUTE = 1, HOUR = 2, DAY = 3, WEEK = 4, MONTH = 5, YEAR = 6 }

    public class CrossPlatformNotification
    {
        public class iOSSpecificProperties
        {
            public bool HasAction { get; set; }
            public string AlertAction { get; set; }
        }

        public class AndroidSpecificProperties
        {
            public string ContentTitle { get; set; }
            public string TickerText { get; set; }
            public string LargeIcon { get; set; }
        }

        public string AlertBody { get; set; }
        public DateTime FireDate { get; set; }
        public eNotificationRepeatInterval RepeatInterval { get; set; }
        public string SoundName { get; set; }
        public IDictionary UserInfo { get; set; }
        public iOSSpecificProperties iOSProperties { get; set; }
        public AndroidSpecificProperties AndroidProperties { get; set; }

        public override string ToString()
        {
            return "\"" + AlertBody + "\" at " + FireDate.ToString("u") + (RepeatInterval == eNotificationRepeatInterval.NONE ? string.Empty : " every " + RepeatInterval);
        }
    }
}
