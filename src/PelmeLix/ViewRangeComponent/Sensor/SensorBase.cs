/*
 * Shared state and plumbing for range sensors: position, rotation, layer mask, detect type, enable
 * flag, the tracked objects and the enter and exit callbacks. Subclasses supply isValid, Init and
 * Process, and SphereSensor's Process refills _curObjects each tick and compares it with
 * _preObjects to fire the callbacks. The setters only store values, which the next Process call
 * picks up. Dispose disables the sensor, clears position, rotation, lists and listeners and
 * restores the layer mask and detect type defaults, but keeps the bound GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PelmeLix.ViewRangeComponent
{
    public abstract class SensorBase : ISensorBase
    {
        protected bool _enable = true;

        protected Vector3 _position;

        protected Vector3 _eulerAngle;

        /// <summary>
        /// -1 sets every bit, so by default all layers are detected.
        /// </summary>
        protected LayerMask _layerMask = -1;

        /// <summary>
        /// Objects seen on the previous Process call; compared against _curObjects to find exits
        /// and entries.
        /// </summary>
        protected readonly List<GameObject> _preObjects = new List<GameObject>();

        protected readonly List<GameObject> _curObjects = new List<GameObject>();

        //用于检测的gameObject, 也可用来区分不同传感器
        protected GameObject _gameObject;

        protected  EDetectType _detectType= EDetectType.U3D_Trigger;

        protected Action<GameObject> _onSensorEnter;

        protected Action<GameObject> _onSensorOut;

#region Properties

        public Transform transform
        {
            get
            {
                // Null while no GameObject has been bound with SetObject.
                return _gameObject?.transform;
            }
        }

        public abstract bool isValid { get; }

        public bool enable
        {
            get { return _enable; }
        }

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Vector3 Position
        {
            get { return _position; }
        }

        public Vector3 eulerAngle
        {
            get { return _eulerAngle; }
        }
        
        public LayerMask layerMask
        {
            get { return _layerMask; }
        }
        
        public EDetectType detectType
        {
            get { return _detectType; }
        }

#endregion

        public virtual void Dispose()
        {
            // Leaves the sensor disabled, unlike a new instance, which starts enabled.
            _enable = false;
            _position = Vector3.zero;
            _eulerAngle = Quaternion.identity.eulerAngles;
            _layerMask = -1;
            _detectType = EDetectType.U3D_Trigger;
            _preObjects.Clear();
            _curObjects.Clear();
            _onSensorEnter = null;
            _onSensorOut = null;
        }

        /// <summary>
        /// Returns the live list, not a copy; the next Process call clears and refills it.
        /// </summary>
        public virtual List<GameObject> GetAllObjectInRange()
        {
            return _curObjects;
        }
        
        public void SetObject(GameObject gameObject)
        {
            _gameObject = gameObject;
        }

        public virtual void SetEnable(bool enable)
        {
            _enable = enable;
        }

        public virtual void SetPosition(Vector3 position)
        {
            _position = position;
        }

        public virtual void SetRotation(Vector3 eulerAngle)
        {
            _eulerAngle = eulerAngle;
        }
        
        public virtual void SetDetectLayer(LayerMask layerMask)
        {
            _layerMask = layerMask;
        }

        public virtual void SetDetectType(EDetectType detectType)
        {
            _detectType = detectType;
        }

        /// <summary>
        /// Delegates combine, so adding the same callback twice makes it fire twice per event, and
        /// one Remove call detaches only one copy.
        /// </summary>
        public virtual void AddOnSensorEnterListener(Action<UnityEngine.GameObject> callback)
        {
            _onSensorEnter += callback;
        }

        public virtual void AddOnSensorOutListener(Action<UnityEngine.GameObject> callback)
        {
            _onSensorOut += callback;
        }
        
        public virtual void RemoveOnSensorEnterListener(Action<UnityEngine.GameObject> callback)
        {
            _onSensorEnter -= callback;
        }
        
        public virtual void RemoveOnSensorOutListener(Action<UnityEngine.GameObject> callback)
        {
            _onSensorOut -= callback;
        }
        

        public abstract void Init();

        public abstract void Process(float deltaTime);
    }
}
