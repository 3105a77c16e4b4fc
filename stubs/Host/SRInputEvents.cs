// Stand-in for the host's SR input-event system (SRInputEventSystemLib, SRDevice.VLEventSystems): event objects bound
// to GameObjects that hold event components.
using System.Collections.Generic;
using UnityEngine;

namespace SRDevice.VLEventSystems
{
    public class SRVLCustomEventData
    {
    }

    public interface ISRVLPointerClickHandler
    {
        void OnPointerClick(SRVLCustomEventData eventData);
    }

    public interface ISRTouchClickHandler
    {
        void OnTouchClick(SRVLCustomEventData eventData);
    }
}

namespace SRInputEventSystemLib
{
    using SRDevice.VLEventSystems;

    public class SREventComponent
    {
    }

    public interface ISREventObject
    {
        void AddEventComponent(SREventComponent component);
    }

    public class SREventObject : ISREventObject
    {
        public GameObject Target;
        public readonly List<SREventComponent> Components = new List<SREventComponent>();

        public void AddEventComponent(SREventComponent component)
        {
            Components.Add(component);
        }
    }

    public class SREventObjManager
    {
        private readonly Dictionary<GameObject, SREventObject> _objects = new Dictionary<GameObject, SREventObject>();

        public void BindEventObject(GameObject obj, out ISREventObject eventObject)
        {
            eventObject = null;
            if (obj == null) return;
            if (!_objects.TryGetValue(obj, out var o)) _objects[obj] = o = new SREventObject { Target = obj };
            eventObject = o;
        }
    }

    public static class SREventFacade
    {
        public static SREventObjManager eventObjManager { get; } = new SREventObjManager();
    }
}
