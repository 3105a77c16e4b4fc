// Stand-in for the host's asset pipeline (assets addressed by resource id). There are no packed assets here: an
// asset loads as a blank placeholder of the type asked for, named by its id.
namespace AssetPipeline
{
    public static class AssetLoader
    {
        public static T LoadAsset<T>(string resId) where T : UnityEngine.Object, new()
        {
            return new T { name = resId };
        }
    }
}
