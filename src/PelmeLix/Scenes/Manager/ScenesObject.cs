/*
 * Pairs a scene GameObject with its collider interaction type. Both values are fixed by the
 * constructor and exposed only through read-only properties.
 */
using UnityEngine;

namespace PelmeLix
{
    public class ScenesObject
    {
        private GameObject target;

        private ColliderInteractiveType interactiveType;

        public GameObject Target
        {
            get
            {
                return target;
            }
        }

        public ColliderInteractiveType InteractiveType
        {
            get
            {
                return interactiveType;
            }
        }


        public ScenesObject(GameObject target, ColliderInteractiveType interactiveType)
        {
            this.target = target;
            this.interactiveType = interactiveType;
        }
    }
}
