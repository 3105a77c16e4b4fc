using UnityEngine;
using LitJson;
using System.Text;

namespace PelmeLix
{
    public abstract class SRComponentBase : ISRServiceResComponent
    {
        private bool _isShow;
        private Transform _gzTransform;

        public ISRServiceResAgent Agent { get; set; }

        public SRPropertyBase Propertys { get; set; }

        public bool IsDestroyed { get; private set; }

        public abstract string GetDependNugetInfo();

        public virtual bool HaveGizmos { get; }

        public virtual void Active()
        {
        }


        public virtual void Destroy()
        {
            this.StopUpdate();

            if (_gzTransform != null)
            {
                GameObject.Destroy(_gzTransform.gameObject);
                _gzTransform = null;
            }
            var agent = this.Agent as SRServiceResAgent;
            agent?.RemoveComponentInList(this);

            DebugUtil.Log(this.GetType().Name + " is Destroy", "#72ddddff");
            this.IsDestroyed = true;
        }

        public virtual void Update(float deltaTime)
        {
            if (_isShow && _gzTransform != null)
            {
                DrawGizmos(_gzTransform.gameObject);
            }
        }

        public bool GetGizmosShow()
        {
            return _isShow;
        }

        public void SetGizmosShow(bool isShow)
        {
            _isShow = isShow;

            if (_gzTransform != null)
            {
                _gzTransform.gameObject.SetActive(isShow);
            }
        }

        public virtual void DrawGizmos(GameObject gzmObj)
        {

        }

        public virtual void LoadingData()
        {
            DebugUtil.Log(this.GetType().Name + " is LoadingData", "#72ddddff");
        }

        public virtual void Init()
        {
            if (Agent != null && Agent.AgentRealObj != null && _gzTransform == null)
            {
                Transform tf = Agent.AgentRealObj.transform.Find("ServiceResourceGizmos");
                if (tf == null)
                {
                    GameObject tmpTF = new GameObject("ServiceResourceGizmos");
                    tmpTF.transform.parent = Agent.AgentRealObj.transform;
                    tmpTF.transform.localPosition = Vector3.zero;
                    tmpTF.transform.localEulerAngles = Vector3.zero;
                    tf = tmpTF.transform;
                }

                if (HaveGizmos && tf != null)
                {
                    this._gzTransform = new GameObject(GetType().Name).transform;
                    this._gzTransform.parent = tf;
                    this._gzTransform.localPosition = Vector3.zero;
                    this._gzTransform.localEulerAngles = Vector3.zero;

                    this._gzTransform.gameObject.SetActive(false);
                }
                
            }
        }

        public void StartUpdate()
        {
            var agent = this.Agent as SRServiceResAgent;
            agent?.StartComUpdate(this);
        }

        public void StopUpdate()
        {
            var agent = this.Agent as SRServiceResAgent;
            agent?.StopComUpdate(this);
        }

        public virtual void OnAllLoadFinish() { }

        public virtual void AgentParentChange() { }

        public virtual void AgentChildChange(ISRServiceResAgent childAgent) { }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("ComponentName: ");
            sb.Append(GetType().Name);
            sb.Append("\r\n");
            sb.Append("AgentName: ");
            sb.Append(Agent.GetType().Name);
            sb.Append("\r\n");
            sb.Append("Container: ");
            sb.Append(this.Propertys.GetType().Name);
            return sb.ToString();
        }
    }
}
