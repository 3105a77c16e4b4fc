/*
 * Blueprint nodes that act on Unity GameObjects: destroy, show or hide, reparent, read transform
 * values, measure distance, add or remove a Rigidbody, and test whether an object counts as
 * missing. Each public method checks its object arguments for null first. On null it logs and
 * returns a fallback (null, 0 or the zero vector) instead of throwing, so a blueprint chain keeps
 * running. AddObjectRightBody sends its physics settings to SetRigidbodyProperties.
 * GameObjectIsNullOrEmpty goes through IsInGarbageCollection, which reads BPMgr, so BPMgr has to
 * be set before that node runs.
 */
using UnityEngine;

namespace ResBluePrint
{
    /// <summary>
    /// 操作GameObject类
    /// </summary>
    internal class BPGameObjectControl_Unity : IResBluePrintCom
    {
        /// <summary>
        /// Manager set from outside this class; in this file it is read only by
        /// IsInGarbageCollection, for its GarbageCollection set.
        /// </summary>
        public BPManager BPMgr { get; set; }

        public string Info { get; set; } = "BPGameObjectControl_Unity";

        [BluePrintAttribute("DestroyGameObject", "destroygameobject", "工具类/操作游戏物体/DestroyGameObject"
            , "将目标物体销毁")]
        public void DestroyGameObject(GameObject obj)
        {
            // Unity's overloaded == also returns true for an object that was already destroyed, so
            // a second destroy of the same object lands here and only logs.
            if (obj == null)
            {
                Debug.Log("obj is null");
                return;
            }
            // Unity defers Object.Destroy until after the current frame's update, so nodes that
            // run later in the same frame can still reach obj.
            Object.Destroy(obj);
        }

        [BluePrintAttribute("SetActive", "8acd2042-523f-424c-85d3-c697a3f1ac26", "工具类/操作游戏物体/SetActive"
            , "将目标物体隐藏或显示")]
        public GameObject SetActive(GameObject obj, bool active = false)
        {
            if (obj != null)
            {
                obj.SetActive(active);
                return obj;
            }
            else
            {
                Debug.Log("obj is Null");
                return null;
            }
        }

        [BluePrintAttribute("SetParent", "0a8f6aaa-f410-4faa-9ca3-d6f0187196c6", "工具类/操作游戏物体/SetParent"
            , "设置游戏物体父子关系")]
        public void SetParent(GameObject child, GameObject parent)
        {
            if (child != null && parent != null)
            {
                // Transform.SetParent with one argument keeps the child's world position, rotation
                // and scale, and changes its local values to match.
                child.transform.SetParent(parent.transform);
            }
            else
            {
                Debug.Log("Obj is null");
            }
        }

        [BluePrintAttribute("GetParentGameObject", "GetParentGameObject", "工具类/操作游戏物体/GetParentGameObject"
            , "获取游戏物体父物体")]
        public GameObject GetParentGameObject(GameObject child)
        {
            if (child != null)
            {
                // A root object has no parent, so this returns null, the same as a null child. A
                // caller cannot tell the two cases apart.
                if (child.transform.parent == null)
                {
                    return null;
                }
                return child.transform.parent.gameObject;
            }
            else
            {
                Debug.Log("Obj is null");
                return null;
            }
        }

        [BluePrintAttribute("GetObjsDistance", "24ab5408-c70e-41fe-9746-f418792b00a7", "工具类/操作游戏物体/GetObjsDistance"
            , "获取两个GameObject间的距离")]
        public float CalculateGameObjectDistance(GameObject firstObj, GameObject nextObj)
        {
            if (firstObj != null && nextObj != null)
            {
                // World-space distance, e.g. positions (0,0,0) and (3,4,0) give 5.
                return Vector3.Distance(firstObj.transform.position, nextObj.transform.position);
            }
            else
            {
                Debug.Log("Obj is null");
                // The 0 fallback looks the same as two objects at one spot.
                return 0F;
            }
        }

        [BluePrintAttribute("GetObjPos", "2de91b3b-1783-4b5a-b318-11a779f73d0d", "工具类/操作游戏物体/GetObjPos"
            , "获取对象位置")]
        public Vector3 GetGameObjectPos(GameObject obj)
        {
            // This fallback is the zero vector, which is also a real position, so it does not mark
            // failure.
            Vector3 returnObjPos = new Vector3(0, 0, 0);
            if (obj != null)
            {
                return obj.transform.position;
            }
            else
            {
                Debug.Log("Obj is null");
                return returnObjPos;
            }
        }

        [BluePrintAttribute("GetObjRotation", "ac25d5a5-2127-4ce9-b2e7-7b2d3742ffd1", "工具类/操作游戏物体/GetObjRotation"
            , "获取对象旋转角度")]
        public Vector3 GetGameObjectRotation(GameObject obj)
        {
            Vector3 returnObjPos = new Vector3(0, 0, 0);
            if (obj != null)
            {
                // World rotation as Euler angles in degrees, each in the range 0 to 360, so a tilt
                // of -10 reads as 350.
                return obj.transform.eulerAngles;
            }
            else
            {
                Debug.Log("Obj is null");
                return returnObjPos;
            }
        }

        [BluePrintAttribute("GetObjScale", "f830682e-b205-4075-80c7-2addd75aded6", "工具类/操作游戏物体/GetObjScale"
            , "获取对象大小（Scale）")]
        public Vector3 GetGameObjectScale(GameObject obj)
        {
            Vector3 returnObjPos = new Vector3(0, 0, 0);
            if (obj != null)
            {
                // Unlike the position getter, this is localScale, relative to the parent, not the
                // world scale.
                return obj.transform.localScale;
            }
            else
            {
                Debug.Log("Obj is null");
                return returnObjPos;
            }
        }

        [BluePrintAttribute("AddRightBody", "2d8c9796-275a-4f21-ac87-7f588cd02061"
            , "工具类/操作游戏物体/AddRightBody"
            , "物体增加刚体组件;UseGravity:是否受重力影响;IsKinematic:是否为Kinematic刚体")]
        public GameObject AddObjectRightBody(GameObject obj, float Mass = 1, float Drag = 0F, float AngularDrag = 0.05F,
            bool UseGravity = true, bool IsKinematic = false, int Interpolate = 0, int CollisionDetection = 0)
        {
            if (obj == null)
            {
                Debug.Log("obj is  null, can't Add RightBody !!!");
                return null;
            }

            // Reuses a Rigidbody already on obj, so calling the node twice only resets its
            // properties and never adds a second component.
            Rigidbody rigidbody = obj.GetComponent<Rigidbody>();
            if (rigidbody == null)
            {
                obj.AddComponent<Rigidbody>();
                rigidbody = obj.GetComponent<Rigidbody>();
            }

            // Both paths above leave rigidbody set, so the else branch only logs if AddComponent
            // gave nothing back.
            if (rigidbody != null)
            {
                SetRigidbodyProperties(rigidbody, Mass, Drag, AngularDrag, UseGravity, IsKinematic, Interpolate,
                    CollisionDetection);
                // Unity does not support a non-convex MeshCollider on a non-kinematic Rigidbody,
                // so the first MeshCollider found is made convex. Any others stay as they are.
                MeshCollider meshCollider = obj.GetComponent<MeshCollider>();
                if (meshCollider == null)
                {
                    // Reached only when obj has no MeshCollider of its own. GetComponentInChildren
                    // then returns the first one among active children.
                    meshCollider = obj.GetComponentInChildren<MeshCollider>();
                }

                if (meshCollider != null)
                {
                    meshCollider.convex = true;
                }
            }
            else
            {
                Debug.Log("rightBody is  null!!!");
            }

            return obj;
        }

        [BluePrintAttribute("RemoveRightBody", "96a0086b-b7c3-4dc4-b062-5f9bee469758"
            , "工具类/操作游戏物体/RemoveRightBody"
            , "物体移除刚体组件")]
        public GameObject RemoveRightBody(GameObject obj)
        {
            if (obj == null)
            {
                Debug.Log("obj is  null, can't remove RightBody !!!");
                return null;
            }

            Rigidbody rigidbody = obj.GetComponent<Rigidbody>();
            if (rigidbody != null)
            {
                // The removal is deferred to the end of the frame, so GetComponent<Rigidbody>()
                // still finds it within the same frame.
                Object.Destroy(rigidbody);
            }

            return obj;
        }

        [BluePrintAttribute("GameObjectIsNullOrEmpty", "d77a99bd-69b0-4afb-a142-1fe8ef2ca294"
            , "工具类/操作游戏物体/GameObjectIsNullOrEmpty"
            , "判断游戏物体是否为空")]
        public bool GameObjectIsNullOrEmpty(GameObject obj)
        {
            // True for null, for a destroyed object (Unity's == treats it as null) and for any
            // object in the manager's GarbageCollection.
            if (obj == null || IsInGarbageCollection(obj))
            {
                return true;
            }
            return false;
        }

        bool IsInGarbageCollection(GameObject obj)
        {
            // Dereferences BPMgr with no null check, so BPMgr must be assigned before
            // GameObjectIsNullOrEmpty is called.
            if (BPMgr.GarbageCollection.Contains(obj))
            {
                return true;
            }
            return false;
        }

        private void SetRigidbodyProperties(Rigidbody rigidbody, float Mass, float Drag, float AngularDrag,
            bool UseGravity = true, bool IsKinematic = false, int Interpolate = 0, int CollisionDetection = 0)
        {
            if (rigidbody == null)
            {
                return;
            }

            rigidbody.mass = Mass;
            rigidbody.drag = Drag;
            rigidbody.angularDrag = AngularDrag;
            rigidbody.useGravity = UseGravity;
            rigidbody.isKinematic = IsKinematic;
            //插值模式 
            switch (Interpolate)
            {
                case 0:
                    rigidbody.interpolation = RigidbodyInterpolation.None;
                    break;
                case 1:
                    rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
                    break;
                case 2:
                    rigidbody.interpolation = RigidbodyInterpolation.Extrapolate;
                    break;
                default:
                    rigidbody.interpolation = RigidbodyInterpolation.None;
                    break;
            }

            //碰撞检测 
            switch (CollisionDetection)
            {
                case 0:
                    rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
                    break;
                case 1:
                    rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
                    break;
                case 2:
                    rigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
                    break;
                default:
                    rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
                    break;
            }
        }
    }
}
