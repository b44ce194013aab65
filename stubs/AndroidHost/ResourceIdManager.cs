// Stand-in for Android.Runtime.ResourceIdManager, which the Android head's generated Resource
// classes call. There are no Android resource ids on this machine to update.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
