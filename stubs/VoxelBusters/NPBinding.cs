// Stand-in for VoxelBusters NativePlugins' NPBinding (SDK stand-in, see README): the one object that
// holds the plugin's services. Instance is a GameObject "NPBinding", made on first use and kept across
// scenes, that holds the service components (GameServices, NotificationService, Utility, Billing,
// CloudServices). Each static service property answers that object's component, adding a new one when
// it is missing, e.g. after a script destroyed it to start over.
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public class NPBinding : MonoBehaviour
    {
        static NPBinding s_instance;

        public static NPBinding Instance
        {
            get
            {
                if (s_instance == null)
                {
                    GameObject go = new GameObject("NPBinding");
                    DontDestroyOnLoad(go);
                    s_instance = go.AddComponent<NPBinding>();
                    go.AddComponent<VoxelBusters.NativePlugins.GameServices>();
                    go.AddComponent<VoxelBusters.NativePlugins.NotificationService>();
                    go.AddComponent<VoxelBusters.NativePlugins.Utility>();
                    go.AddComponent<VoxelBusters.NativePlugins.Billing>();
                    go.AddComponent<VoxelBusters.NativePlugins.CloudServices>();
                }
                return s_instance;
            }
        }

        public static GameServices GameServices { get { return Service<GameServices>(); } }

        public static NotificationService NotificationService { get { return Service<NotificationService>(); } }

        public static Utility Utility { get { return Service<Utility>(); } }

        public static Billing Billing { get { return Service<Billing>(); } }

        public static CloudServices CloudServices { get { return Service<CloudServices>(); } }

        static T Service<T>() where T : Component
        {
            GameObject go = Instance.gameObject;
            T service = go.GetComponent<T>();
            if (service == null) service = go.AddComponent<T>();
            return service;
        }

        void Awake()
        {
            if (s_instance == null) s_instance = this;
        }
    }
}
