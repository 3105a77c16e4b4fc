/*
 * Declares rigidbody add, delete, modify and lookup. All of them except DeleteRigidbody return a
 * RigidbodyInfo.
 */
using UnityEngine;

namespace PelmeLix
{
    public interface IRigidbodyComponent : ISRServiceResComponent
    {
        RigidbodyInfo AddRigidbody();
        void DeleteRigidbody();
        RigidbodyInfo ModifyRigidbody(Rigidbody rigidbody);
        RigidbodyInfo FindRigidbody();
    }
}
