/*
 * Editor helper. Pressing C adds a 125×1×125 box collider, switches to the top-down map camera,
 * and creates a grid and tree through the mask code manager. Holding O redraws the trees. Until a
 * tree exists, the gizmos show the configured bound as a cube.
 */
using UnityEngine;

namespace PelmeLix
{
    public class TerrainDataEditor : MonoBehaviour
    {
        [SerializeField] private int markCode = 1;

        [SerializeField] private Bounds bound = new Bounds(Vector3.zero, new Vector3(150, 20, 150));

        [SerializeField] int depth = 5;

        [SerializeField] int r = 10;

        /// <summary>
        /// -1 means no grid has been created yet. The C key sets it to the new grid's id.
        /// </summary>
        int treeId = -1;
        CameraController _cameraController;
        /// <summary>
        /// The camera controller is built lazily on first use.
        /// </summary>
        private CameraController cameraController
        {
            get
            {
                if (_cameraController == null)
                {
                    _cameraController = new CameraController();
                }
                return _cameraController;
            }
        }

        MapData data;

        /// <summary>
        /// Half the bound's width along x, truncated. For example, a width of 150 gives 75.
        /// </summary>
        int r_bound
        {
            get { return (int)bound.extents.x; }
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.C))
            {
                gameObject.AddComponent<BoxCollider>().size = new Vector3(125, 1, 125);
                cameraController.IsEditor = true;
                // CreateGridBounds already loads the tree for this id. The next call finds the id
                // in the pool, logs, and returns it unchanged.
                treeId = ResSceneManager.Instance.MaskCodeManager.CreateGridBounds(Vector3.zero, 125, 1);
                ResSceneManager.Instance.MaskCodeManager.LoadTreeByGrids(treeId);

            }
            // GetKey is true on every frame while the key is held, so this repeats.
            if (Input.GetKey(KeyCode.O))
            {
                AutoDrawGizmos();
            }
        }



        /// <summary>
        /// Once a tree exists, the manager's grid drawing replaces the bound cube.
        /// </summary>
        void OnDrawGizmos()
        {
            if (treeId != -1)
            {
                ResSceneManager.Instance.MaskCodeManager.OnDrawGizmos();
            }
            else
            {
                Gizmos.DrawCube(bound.center, bound.size);
            }
        }

        void AutoDrawGizmos()
        {
            Debug.Log("开始自动插值");
            DrawGizmos();
        }

        void DrawGizmos()
        {
            ResSceneManager.Instance.MaskCodeManager.OnDrawGizmos();
        }
    }
}
