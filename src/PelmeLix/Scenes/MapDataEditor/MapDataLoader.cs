/*
 * Forwards Unity's gizmo drawing to the scene mask code manager so its grid trees appear in the
 * scene view.
 */
using UnityEngine;

namespace PelmeLix
{
    public class MapDataLoader : MonoBehaviour
    {

        void OnDrawGizmos()
        {

            ResSceneManager.Instance.MaskCodeManager.OnDrawGizmos();

        }

    }
}
