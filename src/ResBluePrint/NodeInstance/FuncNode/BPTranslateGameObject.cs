/*
 * Moves a target in world space by one hundredth of the speed vector on each call. A null target
 * is ignored.
 */
using UnityEngine;

namespace ResBluePrint
{
    public class BPTranslateGameObject : IBluePrintCom
    {
        public string bpMngGuid { get; set; }

        [BluePrint("TranslateGameObject", "translategameobject", CodeComments = "以speed为速度移动target")]
        public void TranslateGameObject(GameObject target, Vector3 speed)
        {
            // Example: speed (100, 0, 0) moves the target one unit along X.
            var rSpeed = speed/100;
            if (target != null)
            {
                target.transform.position += rSpeed;
            }
        }
    }

}
