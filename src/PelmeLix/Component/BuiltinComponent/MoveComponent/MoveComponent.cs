/*
 * MoveComponentProperty holds the move settings as plain ints, floats and a path ID, and
 * MoveComponent wraps a PathAbilityMove that does the moving. Active passes MoveData to the mover
 * once, and so does SetPathID. Each frame, Update is forwarded to the mover, and start, pause,
 * stop, move-to-point and return-to-path calls are forwarded as well. The mover stores the same
 * MoveData object, so setters that change speed, time, consult, controller type or rotation are
 * seen the next time the mover reads those fields. MoveCount is only copied into the mover's lap
 * counter when the data is passed again, which happens in Active or SetPathID.
 */
using Autofac;

namespace PelmeLix
{
    public class MoveComponentProperty : SRComponentProperty<IMoveComponent>
    {
        /// <summary>
        /// A nonzero value makes the mover turn the target to face its direction of travel.
        /// GetIsFollowRotation reports this as a bool.
        /// </summary>
        private int _blRotateRole = 0;

        public int BlRotateRole { get => _blRotateRole; set => _blRotateRole = value; }

        /// <summary>
        /// Units per second. It is used when MoveConsult selects Speed.
        /// </summary>
        private float _moveSpeed = 1;

        public float MoveSpeed { get => _moveSpeed; set => _moveSpeed = value; }

        /// <summary>
        /// The mover copies this into its lap counter. A positive value is the number of passes
        /// over the path, -1 loops forever, and 0 or anything below -1 keeps the target still.
        /// </summary>
        private int _moveCount = 1;

        public int MoveCount { get => _moveCount; set => _moveCount = value; }

        /// <summary>
        /// Int form of EMoveControllerType. GetMoveControllerType accepts only 0 and 1 and returns
        /// Transfrom for anything else.
        /// </summary>
        private int _moveControllerType = 0;

        public int MoveControllerType
        {
            get => _moveControllerType;
            set => _moveControllerType = value;
        }

        /// <summary>
        /// Int form of EMoveConsult, with 0 to 2 accepted by GetMoveConsult. It chooses whether
        /// speed comes from MoveSpeed or is derived from MoveTime.
        /// </summary>
        private int _moveConsult = 1;

        public int MoveConsult
        {
            get => _moveConsult;
            set => _moveConsult = value;
        }

        /// <summary>
        /// Seconds to cover the whole path, or the straight trip, when MoveConsult is Time. A value
        /// of zero or less leaves the mover's speed unchanged.
        /// </summary>
        private float _moveTime = 10;

        public float MoveTime
        {
            get => _moveTime;
            set => _moveTime = value;
        }

        /// <summary>
        /// Looked up in the scene path manager when the data is passed to the mover. A null or
        /// empty ID keeps whatever path was loaded before.
        /// </summary>
        private string _pathID;

        public string PathID
        {
            get => _pathID;
            set => _pathID = value;
        }
    }

    [Register]
    public class MoveComponent : SRComponentBase, IMoveComponent
    {
        /// <summary>
        /// The mover holds this same object after Active, so changes made through the setters below
        /// reach it without another SetMoveData call.
        /// </summary>
        public MoveComponentProperty MoveData = new MoveComponentProperty();

        private IPathAbilityMove _move;
        /// <summary>
        /// Guards Active so that repeated calls, such as ManualActiveComponent, do not push the
        /// data again or start updates twice. Destroy clears it.
        /// </summary>
        private bool _isActive;

        public MoveComponent() : base()
        {
            _move = new PathAbilityMove();
        }

        public override void Init()
        {
            base.Init();
        }

        public override void Active()
        {
            if (_isActive)
            {
                return;
            }

            base.Active();
            // Resolves the path from PathID, resets the lap counter from MoveCount and marks the
            // speed for recalculation.
            _move.SetMoveData(MoveData);
            StartUpdate();
            _isActive = true;
        }

        public override void Destroy()
        {
            _isActive = false;
            base.Destroy();
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            if (_move == null)
            {
                return;
            }

            _move.Update(deltaTime);
        }

        public bool GetIsMoving()
        {
            if (_move == null)
            {
                return false;
            }

            return _move.IsMoving;
        }

        public IPathBase GetMoveRoute()
        {
            if (_move == null)
            {
                return null;
            }

            return _move.Path;
        }

        public bool GetIsFollowRotation()
        {
            if (MoveData.BlRotateRole != 0)
                return true;
            return false;
        }

        public float GetMoveTime()
        {
            return MoveData.MoveTime;
        }

        public float GetMoveSpeed()
        {
            return MoveData.MoveSpeed;
        }

        public int GetMoveCount()
        {
            return MoveData.MoveCount;
        }

        public EMoveConsult GetMoveConsult()
        {
            EMoveConsult consult = EMoveConsult.None;
            // Values outside 0 to 2 fall back to None. For example, 5 gives None, and in that mode
            // the mover never sets a speed.
            if (MoveData == null || MoveData.MoveConsult < 0 || MoveData.MoveConsult > 2)
            {
                return consult;
            }

            consult = (EMoveConsult)MoveData.MoveConsult;
            return consult;
        }

        public EMoveControllerType GetMoveControllerType()
        {
            EMoveControllerType type = EMoveControllerType.Transfrom;
            // Values outside 0 to 1 fall back to Transfrom, which moves the target by setting its
            // transform position.
            if (MoveData == null || MoveData.MoveControllerType < 0 || MoveData.MoveControllerType > 1)
            {
                return type;
            }

            type = (EMoveControllerType)MoveData.MoveControllerType;
            return type;
        }

        public MoveTypeState GetMoveTypeState()
        {
            return _move.MoveTypeState;
        }

        public string GetPathID()
        {
            if (MoveData == null)
            {
                return null;
            }
            return MoveData.PathID;
        }

        public void SetFollowRotationState(bool flag)
        {
            if (MoveData == null)
            {
                return;
            }
            // Stored as 1 or 0, because the mover tests this field for nonzero.
            MoveData.BlRotateRole = flag ? 1 : 0;
        }

        public void SetMoveTime(float time)
        {
            if (MoveData == null)
            {
                return;
            }
            // Time, speed and consult changes take effect at the next speed recalculation, which
            // StartMove or SetPathID triggers.
            MoveData.MoveTime = time;
        }

        public void SetMoveSpeed(float speed)
        {
            if (MoveData == null)
            {
                return;
            }
            MoveData.MoveSpeed = speed;
        }

        public void SetMoveCount(int count)
        {
            if (MoveData == null)
            {
                return;
            }
            MoveData.MoveCount = count;
        }

        public void SetMoveControllerType(EMoveControllerType type)
        {
            if (MoveData == null)
            {
                return;
            }
            MoveData.MoveControllerType = (int)type;
        }

        public void SetMoveConsult(EMoveConsult type)
        {
            if (MoveData == null)
            {
                return;
            }
            MoveData.MoveConsult = (int)type;
        }

        public void SetPathID(string value)
        {
            if (_move == null)
            {
                return;
            }

            // Passing the data again reloads the path. It also resets the lap counter to MoveCount
            // and forces a new speed, so calling this during a move restarts the lap count.
            MoveData.PathID = value;
            _move.SetMoveData(MoveData);
        }

        public void SetTarget(UnityEngine.GameObject target)
        {
            if (_move == null)
            {
                return;
            }

            // A target must be set before any movement. The mover's Update does nothing without
            // one, and MoveToPosition reads the target's current position.
            _move.SetTarget(target);
        }

        public void SetMovePathEndCallback(System.Action movePathEndCallback)
        {
            if (_move == null)
            {
                return;
            }

            // The mover calls this when a positive lap count runs down to zero. It is never called
            // for a count of -1.
            _move.SetMovePathEndAction(movePathEndCallback);
        }

        public void ManualActiveComponent()
        {
            Active();
        }

        public void StartMove()
        {
            if (_move == null)
            {
                return;
            }

            _move.Start();
        }

        public void PauseMove()
        {
            if (_move == null)
            {
                return;
            }

            _move.Pause();
        }

        public void StopMove()
        {
            if (_move == null)
            {
                return;
            }

            _move.Stop();
        }

        public bool MoveToPosition(UnityEngine.Vector3 Target, System.Action BeginCallBack = null, System.Action ProcessAction = null, System.Action EndAction = null, float distance = 1)
        {
            if (_move == null)
            {
                return false;
            }

            // The distance is a stop radius. The move ends as soon as the target is within that
            // many units of the point.
            _move.MoveToPosition(Target, BeginCallBack, ProcessAction, EndAction, distance);
            return true;
        }

        public bool GotoOwnPath(System.Action BeginCallBack = null, System.Action ProcessAction = null, System.Action EndAction = null)
        {
            // Returning needs a loaded path with at least one point. Otherwise the call reports
            // false and nothing moves.
            if (_move == null || _move.Path == null || _move.Path.count < 1)
            {
                return false;
            }

            // The mover heads straight to the path point nearest the target, then carries on along
            // the path from that point's index.
            _move.ReturnPath(BeginCallBack, ProcessAction, EndAction);
            return true;
        }

        public override string GetDependNugetInfo()
        {
            return string.Empty;
        }
    }
}
