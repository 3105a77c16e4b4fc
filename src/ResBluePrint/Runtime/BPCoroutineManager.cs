/*
 * A MonoBehaviour that declares no members, so it adds nothing to Unity's base behaviour.
 */
using UnityEngine;

namespace ResBluePrint
{
    public class BPCoroutineManager : MonoBehaviour
    {

    }
}
