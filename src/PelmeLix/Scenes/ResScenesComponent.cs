/*
 * Scene component that reports creation and activation to the shared ResSceneManager and tears the
 * manager down when destroyed. Its property loads scene data from JSON into the manager and, when
 * saving, asks the manager for the current data first.
 */
using UnityEngine;
using Newtonsoft.Json;
using LitJson;
using System.Runtime.CompilerServices;

namespace PelmeLix
{
    [Autofac.RegisterAttribute]
    public class ResScenesComponent : SRComponentBase, IResScenesComponent
    {
        /// <summary>
        /// 是否已初始化
        /// </summary>
        private bool _init = false;

        public ResScenesComponentProperty SceneDataProperty => (ResScenesComponentProperty)Propertys;


        public override void Init()
        {
            // The _init flag makes base setup and the count increment run only once, even if Init
            // is called repeatedly.
            if (_init)
                return;

            base.Init();

            ResSceneManager.Instance.AddCreateCount();

            _init = true;
        }

        public override void Active()
        {
            base.Active();

            // Unlike Init, this increments the count on every activation.
            ResSceneManager.Instance.AddCreateCount();
        }

        public override void Destroy()
        {
            base.Destroy();
            // Runs after base cleanup, so the component is already detached from its agent when
            // the manager is destroyed.
            ResSceneManager.Instance.Destroy();
        }

        public override string GetDependNugetInfo()
        {
            return string.Empty;
        }
    }



    public class ResScenesComponentProperty : SRComponentProperty<IResScenesComponent>
    {
        private SceneData _sceneDatas = new SceneData();

        public SceneData SceneDatas
        {
            get
            {
                return _sceneDatas;
            }
            set
            {
                _sceneDatas = value;
            }
        }
        public override void Serialize(JsonData content)
        {
            // The manager refreshes _sceneDatas by ref; when it returns false nothing is written,
            // leaving content untouched.
            if (!ResSceneManager.Instance.GetSceneData(ref _sceneDatas))
                return;


            _sceneDatas.Serialize(content);

        }

        public override void DeSerialize(JsonData content)
        {

            // Fills the data first so the manager's Init receives populated values.
            _sceneDatas.DeSerialize(content);
            ResSceneManager.Instance.Init(_sceneDatas);

        }
    }

}
