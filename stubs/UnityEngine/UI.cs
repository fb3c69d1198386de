// Stand-in for the UnityEngine.UI namespace (engine stand-in, see README): CheckCouponDate.cs imports it
// but uses nothing from it, so the namespace only has to exist.
namespace UnityEngine.UI
{
    static class NamespaceMarker { }
}
