// Stand-in for the host's scene manager (SceneMgr), the members the blueprint manager uses: scene creation and
// load-finished events, scenes by guid, and the infos of a scene read through its root descriptor.
using System;

namespace SceneMgr
{
    public partial class SceneManager
    {
        public event Action<string> SceneCreatedEvent;

        public Scene GetScene(string guid)
        {
            return DefaultScene != null && DefaultScene.Guid == guid ? DefaultScene : null;
        }
    }

    public partial class Scene
    {
        public string Guid = System.Guid.NewGuid().ToString();

        public event Action<Scene, bool> LoadSceneFinishedEvent;
    }

    public partial class SceneDescriptor
    {
        /// <summary>The info of the scene this descriptor is the root of (Scene.SetInfo writes them).</summary>
        public string GetInfo(string key)
        {
            Scene scene = SceneManager.Instance.DefaultScene;
            return scene != null && scene.Root == this ? scene.GetInfo(key) : null;
        }
    }
}
