/*
 * Sphere-shaped sensor that, on each Process call, collects the GameObjects whose colliders
 * overlap a sphere at the stored position and fires exit and enter callbacks by comparing them
 * with the previous call's set.
 */
using UnityEngine;

namespace PelmeLix.ViewRangeComponent
{
    class SphereSensor : SensorBase, ISphereSensor
    {
        protected float _radius = 1;
        
        protected float _fov = 60; 
        
        protected float _minDistance = 0.3f; 
        
        protected float _maxDistance = 1; 
        
        public override bool isValid
        {
            get
            {
                if (_radius <= 0)
                {
                    return false;
                }

                return true;
            }
        }

        public float radius
        {
            get { return _radius; }
        }

        public void SetRadius(float radius)
        {
            _radius = radius;
        }

        public override void Init()
        {
        }

        public override void Dispose()
        {
            base.Dispose();
            _radius = 1;
        }

        public override void Process(float deltaTime)
        {
            // A zero or negative radius or a disabled sensor skips the tick entirely, so the
            // tracked lists stay frozen and no callbacks fire.
            if (!isValid || !_enable) return;

            // Ball Sensor detect
            var colliders = Physics.OverlapSphere(_position, _radius, _layerMask);
            _curObjects.Clear();
            for (var i = 0; i < colliders.Length; i++)
            {
                var gameObj = colliders[i].gameObject;
                // One GameObject may own several colliders; this check keeps it listed only once.
                if (!_curObjects.Contains(gameObj))
                {
                    _curObjects.Add(gameObj);
                }
            }
            //  离开
            for (var i = 0; i < _preObjects.Count; i++)
            {
                if (!_curObjects.Contains(_preObjects[i]))
                {
                    _onSensorOut?.Invoke(_preObjects[i]);
                }
            }
            //  进入
            for (var i = 0; i < _curObjects.Count; i++)
            {
                if (!_preObjects.Contains(_curObjects[i]))
                {
                    _onSensorEnter?.Invoke(_curObjects[i]);
                }
            }
            // Snapshot for the next call: with previous {A,B} and current {B,C}, this call fired
            // exit for A and enter for C, and {B,C} becomes the previous set.
            _preObjects.Clear();
            _preObjects.AddRange(_curObjects);
        }
    }
}
