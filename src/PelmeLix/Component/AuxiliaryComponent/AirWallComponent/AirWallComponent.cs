/*
 * Builds an invisible collision wall on the agent's own real object, driven by the single
 * AirWallInfo held in AirWallComponentProperty. Init runs once and sends the stored info through
 * CreateWall and InitWallData. Those bind the info's wall to the agent's transform, apply the
 * local position and rotation, and size a BoxCollider through RefreshAirWallSize.
 * RefreshAirWallDataPosition overwrites the stored values and reapplies them, and Destroy removes
 * only that BoxCollider. CreateWallObject is separate: it spawns a visible child object from a
 * Resources prefab or builds a fallback one.
 */
using Autofac;
using UnityEngine;

namespace PelmeLix
{
    public interface IAirWallComponent : ISRServiceResComponent
    {
        /// <summary>
        /// Typed view of the component's shared Propertys; implementations return null when the
        /// property object is of another type.
        /// </summary>
        AirWallComponentProperty AirWallData { get; }

        /// <summary>
        /// 初始化空气墙
        /// </summary>
        void InitAllWall();
        /// <summary>
        /// 根据传入信息创建空气墙
        /// </summary>
        void CreateWall(AirWallInfo info);

        /// <summary>
        /// 根据传入信息初始化空气墙数据
        /// </summary>
        void InitWallData(AirWallInfo info);

        GameObject CreateWallObject(Vector3 LocalPosition, Vector3 LocalRotation, Vector3 Size);
        /// <summary>
        /// 删除空气墙
        /// </summary>
        void DeleteAirWall(AirWallInfo info);

        /// <summary>
        /// 刷新空气墙的位置信息
        /// </summary>
        void RefreshAirWallDataPosition(Vector3 position, Vector3 rotation, Vector3 size);
    }

    [Register]
    public class AirWallComponent : SRComponentBase, IAirWallComponent
    {
        /// <summary>
        /// Guards Init so base.Init and wall creation happen once; repeated Init calls return
        /// immediately.
        /// </summary>
        private bool _init = false;
        /// <summary>
        /// A cast, not a copy: changes made through this object change the same property instance
        /// the agent wrapper serializes.
        /// </summary>
        public AirWallComponentProperty AirWallData { get { return Propertys as AirWallComponentProperty; } }

        public override void Init()
        {
            if (_init) return;
            base.Init();
            InitAllWall();
            _init = true;
        }

        public override string GetDependNugetInfo()
        {
            return string.Empty;
        }

        public override void Active()
        {
            base.Active();
        }
        public override void Destroy()
        {
            // base.Destroy runs first; the collider is removed afterwards only when property and
            // info both exist.
            base.Destroy();
            if (AirWallData != null && AirWallData.AirWallData != null)
            {
                // The wall transform is the agent's own object, so only the collider is destroyed
                // and the object itself stays.
                DeleteAirWall(AirWallData.AirWallData);
            }
        }
        public void InitAllWall()
        {
            // With no property or no info, nothing is built and no error is logged, unlike
            // CreateWall's null check.
            if (AirWallData != null && AirWallData.AirWallData != null)
            {
                CreateWall(AirWallData.AirWallData);
            }
        }
        /// <summary>
        /// 创建一个空气墙
        /// </summary>
        /// <param name="info"></param>
        public void CreateWall(AirWallInfo info)
        {
            if (info == null)
            {
                DebugUtil.Log(" CreatWall faild AirWallInfo null ", "#72ddddff");
                return;
            }
            InitWallData(info);
        }
        public void InitWallData(AirWallInfo info)
        {
            // The wall is not a new child: the stored position and rotation are applied to the
            // agent's own transform.
            info.wall = Agent.AgentRealObj.transform;
            info.wall.localPosition = info.LocalPosition;
            info.wall.localEulerAngles = info.LocalRotation;
            // Must follow the wall assignment, because RefreshAirWallSize reads wall to find or
            // add the BoxCollider.
            info.RefreshAirWallSize();

        }
        /// <summary>
        /// 生成空气墙GameObject
        /// </summary>
        /// <param name="LocalPosition"></param>
        /// <param name="LocalRotation"></param>
        /// <param name="Size"></param>
        /// <returns></returns>
        public GameObject CreateWallObject(Vector3 LocalPosition, Vector3 LocalRotation, Vector3 Size)
        {
            GameObject obj = Resources.Load<GameObject>("SRServiceResourceEditorLib/AirWall/AirWall333");
            var material = Resources.Load<Material>("SRServiceResourceEditorLib/AirWall/AirWallMaterial");

            // Resources.Load returns null when the prefab path does not exist, which selects the
            // built fallback.
            if (obj == null)
            {
                // Fallback object gets a MeshRenderer with the loaded material (null if that asset
                // is also absent) and a BoxCollider of default size.
                obj = new GameObject("AirWall");
                var meshRenderer = obj.AddComponent<MeshRenderer>();
                meshRenderer.material = material;
                obj.AddComponent<BoxCollider>();
                obj.transform.parent = Agent.AgentRealObj.transform;
                obj.transform.localPosition = LocalPosition;
                obj.transform.localEulerAngles = LocalRotation;
                // Here Size becomes the object's local scale, whereas InitWallData uses Size for
                // the collider's size.
                obj.transform.localScale = Size;
                return obj;
            }
            else
            {
                // The loaded prefab asset is cloned, so changes apply to the clone only; the
                // prefab is expected to carry a MeshRenderer, which is switched on.
                var air = GameObject.Instantiate(obj);
                air.transform.parent = Agent.AgentRealObj.transform;
                air.transform.localPosition = LocalPosition;
                air.transform.localEulerAngles = LocalRotation;
                air.transform.localScale = Size;
                var meshRenderer = air.GetComponent<MeshRenderer>();
                meshRenderer.enabled = true;
                return air;
            }

        }
        /// <summary>
        /// 删除空气墙
        /// </summary>
        /// <param name="info"></param>
        public void DeleteAirWall(AirWallInfo info)
        {
            if (info != null && info.wall != null)
            {
                GameObject.Destroy(info.wall.GetComponent<BoxCollider>());
            }
        }

        /// <summary>
        /// 刷新空气墙的位置信息
        /// </summary>
        public void RefreshAirWallDataPosition(Vector3 position, Vector3 rotation, Vector3 size)
        {
            // Values are written into the stored info before reapplying, so the next Serialize
            // saves the new placement.
            AirWallData.AirWallData.LocalPosition = position;
            AirWallData.AirWallData.LocalRotation = rotation;
            AirWallData.AirWallData.Size = size;
            InitWallData(AirWallData.AirWallData);
        }


    }
}
