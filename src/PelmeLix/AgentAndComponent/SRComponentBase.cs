/*
 * Base class for components attached to a service-resource agent, managing their lifecycle and an
 * optional per-component gizmo object. Init looks for a shared "ServiceResourceGizmos" child under
 * the agent's scene object, creating it if absent, and, when HaveGizmos is true, hangs a hidden
 * object named after the component type beneath it. SetGizmosShow toggles that object, and Update
 * redraws it each tick while shown. StartUpdate and StopUpdate register with the agent only when
 * it is an SRServiceResAgent. Destroy unregisters, removes the gizmo object, detaches from the
 * agent and marks the component destroyed.
 */
using UnityEngine;
using LitJson;
using System.Text;

namespace PelmeLix
{
    public abstract class SRComponentBase : ISRServiceResComponent
    {
        private bool _isShow;
        private Transform _gizmosTransform;

        public ISRServiceResAgent Agent { get; set; }

        public SRPropertyBase Propertys { get; set; }

        public bool IsDestroyed { get; private set; }

        public abstract string GetDependNugetInfo();

        /// <summary>
        /// Defaults to false unless a subclass overrides it; Init reads it to decide whether to
        /// create the gizmo object.
        /// </summary>
        public virtual bool HaveGizmos { get; }

        public virtual void Active()
        {
        }


        public virtual void Destroy()
        {
            // Leaving the agent's update list first means no Update call reaches DrawGizmos after
            // the gizmo object below is destroyed.
            this.StopUpdate();

            if (_gizmosTransform != null)
            {
                GameObject.Destroy(_gizmosTransform.gameObject);
                _gizmosTransform = null;
            }
            var agent = this.Agent as SRServiceResAgent;
            agent?.RemoveComponentInList(this);

            DebugUtil.Log(this.GetType().Name + " is Destroy", "#72ddddff");
            this.IsDestroyed = true;
        }

        public virtual void Update(float deltaTime)
        {
            // Update only runs while the agent has this component registered through StartUpdate;
            // with gizmos hidden or never created it does nothing.
            if (_isShow && _gizmosTransform != null)
            {
                DrawGizmos(_gizmosTransform.gameObject);
            }
        }

        public bool GetGizmosShow()
        {
            return _isShow;
        }

        public void SetGizmosShow(bool isShow)
        {
            _isShow = isShow;

            if (_gizmosTransform != null)
            {
                // Only the active state changes; drawing itself happens in Update, so the flag and
                // the object's visibility stay in step.
                _gizmosTransform.gameObject.SetActive(isShow);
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
            // The _gizmosTransform check keeps repeated Init calls from creating a second gizmo
            // object.
            if (Agent != null && Agent.AgentRealObj != null && _gizmosTransform == null)
            {
                // Every component of the same agent shares this root, so only the first Init
                // creates it.
                Transform tf = Agent.AgentRealObj.transform.Find("ServiceResourceGizmos");
                if (tf == null)
                {
                    GameObject gizmosRoot = new GameObject("ServiceResourceGizmos");
                    gizmosRoot.transform.parent = Agent.AgentRealObj.transform;
                    gizmosRoot.transform.localPosition = Vector3.zero;
                    gizmosRoot.transform.localEulerAngles = Vector3.zero;
                    tf = gizmosRoot.transform;
                }

                if (HaveGizmos && tf != null)
                {
                    this._gizmosTransform = new GameObject(GetType().Name).transform;
                    this._gizmosTransform.parent = tf;
                    this._gizmosTransform.localPosition = Vector3.zero;
                    this._gizmosTransform.localEulerAngles = Vector3.zero;

                    // Starts hidden; SetGizmosShow(true) makes it visible.
                    this._gizmosTransform.gameObject.SetActive(false);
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

        /// <summary>
        /// Agent and Propertys are dereferenced without checks, so both must be set before calling
        /// this.
        /// </summary>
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
