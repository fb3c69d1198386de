// Stand-in for VoxelBusters NativePlugins' Utility (SDK stand-in, see README): there is no app store
// here, so opening the game's store page only logs its identifier.
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public class Utility : MonoBehaviour
    {
        public void OpenStoreLink(string applicationID)
        {
            Debug.Log("Utility.OpenStoreLink " + applicationID + " (no store here)");
        }
    }
}
