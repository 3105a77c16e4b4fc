/*
 * Rotates a target about its own axes by one tenth of the given Euler angles on each call. A null
 * target is ignored.
 */
using UnityEngine;

namespace ResBluePrint
{
    public class BPRotateGameObject : IBluePrintCom
    {
        public string bpMngGuid { get; set; }

        [BluePrint("RotateGameObject", "totategamebbject", CodeComments = "围绕自身轴旋转target物体 rSpeed角度")]
        public void RotateGameObject(GameObject target,Vector3 rSpeed)
        {
            // Example: (0, 90, 0) turns the target 9 degrees about Y.
            Vector3 rotation = rSpeed/10;
            if (target!=null)
            {
                target.transform.Rotate(rotation);
            }
        }
    }
}
