/*
 * Moves a target GameObject each frame in one of two modes: along a scene path (Editor) or
 * straight to a point (TargetVector). _moveType (START, PAUSE, IDEL) decides whether Update does
 * anything, and _moveByState picks the mode. Speed is worked out lazily from the shared
 * MoveComponentProperty, either taken as a fixed speed or derived from distance over time.
 * Movement is applied either by lerping the transform or by calling CharacterController.Move.
 * SetTarget and SetMoveData must come before Start. ReturnPath chains a straight move to the
 * nearest path point with ContinueMoveByEditor, which resumes the path from there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PelmeLix
{
    internal class PathAbilityMove : IPathAbilityMove
    {
        /// <summary>
        /// Path looked up by ID. _pathData caches its point list, which is refreshed by the path's
        /// DataUpdate event and whenever the close flag changes.
        /// </summary>
        private IPathBase _path;


        public bool IsMoving => this._isMoving;

        public MoveTypeState MoveTypeState => this._moveByState;

        public IPathBase Path => this._path;

        private bool _isMoving = false;

        /// <summary>
        /// Laps left: -1 means endless, and 0 means done.
        /// </summary>
        int _count;
        /// <summary>
        /// Seconds spent on the current segment or straight move. Divided by the segment's
        /// duration, it gives the lerp fraction.
        /// </summary>
        float _calculateTime;
        /// <summary>
        /// Index of the start point of the current path segment.
        /// </summary>
        int _index;
        /// <summary>
        /// Scratch accumulators for MoveToLittle, reset at the end of every call.
        /// </summary>
        private bool _isOverDistance;

        private float _overDistance;

        /// <summary>
        /// Units per second. It stays 0 until RefreshMoveSpeed succeeds, and with consult None it
        /// keeps its previous value.
        /// </summary>
        private float _speed = 0;

        private GameObject _target;

        /// <summary>
        /// Cached in SetTarget so the per-frame moves do not look it up again. It is null if the
        /// target has no CharacterController.
        /// </summary>
        private CharacterController _targetController;

        private List<Vector3> _pathData;


        /// <summary>
        /// 运动开始函数
        /// </summary>
        public void Start()
        {
            // Flags a speed refresh so that property values changed since the last run are
            // applied.
            _moveType = EMoveType.START;
            _isRefreshSpeed = true;
        }

        /// <summary>
        /// 运动暂停
        /// </summary>
        public void Pause()
        {
            _moveType = EMoveType.PAUSE;
        }

        /// <summary>
        /// 运动停止并初始化一些值  所有运动函数都从头开始
        /// </summary>
        public void Stop()
        {
            // Leaves the lap counter and the current mode untouched, and does not move the target.
            _moveType = EMoveType.IDEL;
            _calculateTime = 0;
            _index = 0;
        }

        /// <summary>
        /// 设置运动目标
        /// </summary>
        /// <param name="target">运动目标</param>
        public void SetTarget(GameObject target)
        {
            this._target = target;
            // Caching here means CharacterController mode depends on which target was set last.
            this._targetController = target.GetComponent<CharacterController>();
        }

        private EMoveType _moveType;

        private MoveComponentProperty _data;

        public void SetMoveData(MoveComponentProperty data)
        {
            if (data == null)
            {
                return;
            }

            _data = data;
            // An empty PathID returns early, keeping the previous path and points.
            SetMovePath(_data.PathID);
            // The lap counter is taken from the property only here.
            _count = _data.MoveCount;
            this._isRefreshSpeed = true;
        }

        MoveTypeState _moveByState = MoveTypeState.Editor;

        Vector3 _moveStartVector;

        Vector3 _moveTarget;

        Action TargetVectorBegin;

        Action TargetVectorProcess;

        Action TargetVectorEnd;

        Action _targetPathEndAction;

        /// <summary>
        /// Index of the nearest point found by GetClosestPathPoint. ContinueMoveByEditor resumes
        /// path following from it.
        /// </summary>
        int ReturnPathIndex;

        /// <param name="movePathCallBack">路径结束时所调用的委托</param>
        public void SetMovePathEndAction(Action movePathCallBack)
        {
            this._targetPathEndAction = movePathCallBack;
        }

        /// <summary>
        /// 向指定位置运动
        /// </summary>
        /// <param name="Target">目标位置</param>
        /// <param name="distance"> 提前停止距离</param>
        public void MoveToPosition(Vector3 Target, Action BeginCallBack = null, Action ProcessAction = null, Action EndAction = null, float distance = 1)
        {
            this._calculateTime = 0;
            this._moveByState = MoveTypeState.TargetVector;
            _moveTarget = Target;
            // The start point is fixed here. The straight move lerps from it, not from wherever
            // the target is on each frame.
            _moveStartVector = _target.transform.position;
            this.TargetVectorBegin = BeginCallBack;
            this.TargetVectorProcess = ProcessAction;
            this.TargetVectorEnd = EndAction;
            this.ReachDistance = distance;
            Start();
        }

        public void ContinueMoveByEditor()
        {
            this._calculateTime = 0;
            _index = ReturnPathIndex;
            this._moveByState = MoveTypeState.Editor;
            Start();
        }

        public void ReturnPath(Action BeginCallBack = null, Action ProcessAction = null, Action EndAction = null)
        {

            this._calculateTime = 0;
            this._moveByState = MoveTypeState.TargetVector;
            _moveTarget = GetClosestPathPoint();
            _moveStartVector = _target.transform.position;
            this.TargetVectorBegin = BeginCallBack;
            this.TargetVectorProcess = ProcessAction;
            this.TargetVectorEnd = EndAction;
            // The user's EndAction runs first, then ContinueMoveByEditor switches back to Editor
            // mode at ReturnPathIndex. That second step runs after Update's Stop, so Stop's reset
            // of the index to 0 is overwritten.
            this.TargetVectorEnd += this.ContinueMoveByEditor;

            Start();

        }

        public Vector3 GetClosestPathPoint()
        {
            Vector3 Target = Vector3.zero;
            // With no path, or an empty one, this returns Vector3.zero and leaves ReturnPathIndex
            // unchanged.
            float closeDistance = 0;

            if (Path != null && Path.count > 0)
            {

                List<Vector3> list = Path.GetPoints();
                Target = list[0];                
                closeDistance = Vector3.Distance(_target.transform.position, list[0]);
                ReturnPathIndex = 0;

                // Example: with points at distances 5, 2 and 7, index 1 wins. Because the test is
                // strict, a tie keeps the earlier index.
                for (int index = 0; index < list.Count; index++)
                {
                    float currentDistance = Vector3.Distance(_target.transform.position, list[index]);
                    if (closeDistance > currentDistance)
                    {
                        closeDistance = currentDistance;
                        Target = list[index];
                        ReturnPathIndex = index;
                    }
                }            

            }
            return Target;

        }

        /// <summary>
        /// Radius, in units, within which a straight move counts as arrived.
        /// </summary>
        private float ReachDistance = 1f;

        /// <summary>
        /// update
        /// </summary>
        public void Update(float deltaTime)
        {
            if (this._target == null)
            {
                return;
            }

            // Pause and Stop both end up here. Pause keeps the index and elapsed time, so a later
            // Start continues mid-segment.
            if (_moveType == EMoveType.IDEL || _moveType == EMoveType.PAUSE)
            {
                this._isMoving = false;
                return;
            }

            switch (this._moveByState)
            {
                case MoveTypeState.Editor:
                    if (_path != null)
                    {
                        MoveByPath();
                    }

                    break;
                case MoveTypeState.TargetVector:

                    // The begin callback fires on the first active frame only and is then cleared.
                    if (TargetVectorBegin != null)
                    {
                        TargetVectorBegin?.Invoke();
                        TargetVectorBegin = null;
                    }

                    bool overDistance = this.MoveToVector(_moveTarget);
                    this._isMoving = !overDistance;
                    if (overDistance)
                    {
                        // The end callback is copied and the field cleared before it is invoked. A
                        // callback that starts a new move, such as ContinueMoveByEditor, therefore
                        // keeps the delegates it sets.
                        this.Stop();
                        Action end = TargetVectorEnd;
                        TargetVectorEnd = null;
                        TargetVectorBegin = null;
                        TargetVectorProcess = null;
                        end?.Invoke();
                        DebugUtil.Log($" MoveByState.TargetVector 运动结束", "#72ddddff");
                    }

                    break;
            }

        }



        private void SetMovePath(string pathID)
        {
            if (string.IsNullOrEmpty(pathID))
            {
                return;
            }
            // _pathData becomes null when no path is found, and MoveByEditor then treats the
            // target as not moving.
            this._path = ResSceneManager.Instance.PathManager.GetPath(pathID);
            this._pathData = UpdatePathData(_path);
            if (_path != null)
            {
                // Unsubscribing first keeps the handler from being registered twice when the same
                // path is set again.
                _path.DataUpdate -= DataUpdate;
                _path.DataUpdate += DataUpdate;
                // Remembered so that MoveByPath notices a change to the close flag and re-reads
                // the points.
                _preBlClose = _path.close;
            }
        }

        private void DataUpdate()
        {
            this._pathData = UpdatePathData(this._path);
        }

        private List<Vector3> UpdatePathData(IPathBase path)
        {
            if (path == null)
            {
                return null;
            }
            return path.GetPoints();
        }

        private bool _preBlClose;

        private void MoveByPath()
        {
            if (_preBlClose != _path.close)
            {
                _pathData = UpdatePathData(_path);
                _preBlClose = _path.close;
            }

            MoveByEditor((EMoveConsult)_data.MoveConsult);
        }

        private bool _isRefreshSpeed = true;

        /// <summary>
        /// 向指定位置直接运动
        /// </summary>
        /// <param name="position">目标位置</param>
        public bool MoveToVector(Vector3 position)
        {

            // Without a target the method reports not arrived, so the move never ends by itself.
            if (this._target == null || _moveTarget == null)
            {
                return false;
            }

            // Arrival ends the move: Update then stops and fires the end callback.
            if (Vector3.Distance(this._target.transform.position, position) <= ReachDistance)
            {
                this._calculateTime = 0f;
                return true;
            }
            // The speed is recalculated once per Start or SetMoveData, not on every frame.
            if (this._isRefreshSpeed)
            {
                RefreshMoveSpeed();
            }
            TargetVectorProcess?.Invoke();
            // The duration covers the whole trip from the fixed start. For example, 10 units at
            // speed 2 gives 5 seconds, and after 1 second the lerp fraction is 0.2. A speed of 0
            // makes the duration infinite, so the fraction stays 0.
            float distanceTarget = Vector3.Distance(_moveStartVector, position);
            float time = distanceTarget / this._speed;
            if (time > 0)
            {
                this._calculateTime += Time.deltaTime;
                // CharacterController mode steps speed × deltaTime toward the point from the
                // current position. Lerp mode places the target by fraction from the start point,
                // and Vector3.Lerp clamps fractions above 1.
                if ((EMoveControllerType)_data.MoveControllerType == EMoveControllerType.CharactorController)
                {
                    this.MoveByCharacterController((position - _target.transform.position).normalized * Time.deltaTime * _speed);
                }
                else
                {
                    _target.transform.position = Vector3.Lerp(_moveStartVector, position, this._calculateTime / time);
                }

            }
            else if (time == 0)
            {
                this._target.transform.position = position;
            }
            this.RotateTarget(this._target.transform.position, position);

            return false;
        }
        public void RefreshMoveSpeed()
        {
            // Example for Time in Editor mode: points (0,0,0), (3,0,0) and (3,4,0) give a length
            // of 3 + 4 = 7, and a MoveTime of 2 gives a speed of 3.5.
            switch ((EMoveConsult)_data.MoveConsult)
            {
                case EMoveConsult.None:
                    // None, unknown values and a MoveTime of zero or less return before the flag
                    // is cleared. The refresh is then tried again on each frame, and the old speed
                    // is kept.
                    return;
                case EMoveConsult.Speed:
                    _speed = _data.MoveSpeed;
                    break;
                case EMoveConsult.Time:
                    if (_data.MoveTime <= 0)
                    {
                        return;
                    }
                    float distance=0;
                    if (_moveByState == MoveTypeState.Editor)
                    {
                        for (int i = 0, len = this._pathData.Count; i < len - 1; i++)
                        {
                            distance += Vector3.Distance(this._pathData[i], this._pathData[i + 1]);
                        }

                        _speed = distance / _data.MoveTime;
                    }
                    else if (_moveByState == MoveTypeState.TargetVector)
                    {
                        distance = Vector3.Distance(_moveStartVector, _moveTarget);
                        _speed = distance / _data.MoveTime;
                    }

                    break;
                default:
                    return;
            }
            this._isRefreshSpeed = false;
        }

        private void MoveByEditor(EMoveConsult moveConsult)
        {

            if (_target == null || this._pathData == null || this._pathData.Count == 0)
            {
                this._isMoving = false;
                return;
            }

            // Only positive counts and -1 move the target. A count of 0, or any value below -1,
            // stops it.
            if (this._count == 0 || this._count < -1 || this._count > -1 && this._count < 0)
            {
                this._isMoving = false;
                return;
            }

            // A single-point path snaps the target to that point. The index test below then fails,
            // so the frame falls through to lap handling.
            if (this._pathData.Count == 1)
            {
                if (_target.transform.position == this._pathData[0])
                {
                    this._isMoving = false;
                }
                _target.transform.position = this._pathData[0];
            }

            if (this._index < _pathData.Count - 1)
            {

                if (this._isRefreshSpeed)
                {
                    RefreshMoveSpeed();
                }

                Vector3 pos0 = this._pathData[this._index];
                Vector3 pos1 = this._pathData[this._index + 1];
                float d = Vector3.Distance(pos0, pos1);
                float t = d / this._speed;
                // The first frame of each pass snaps the target to the first point.
                if (this._index == 0 && this._calculateTime == 0)
                {
                    _target.transform.position = pos0;
                }
                // When one frame's step is longer than the segment, MoveToLittle skips later
                // segments. Example: a step of 1 with next segments of 0.3, 0.4 and 2 skips two of
                // them. pos0 keeps the old start, so the lerp spans from there to the new
                // segment's end.
                if (Time.deltaTime * this._speed > d)
                {

                    this.MoveToLittle(Time.deltaTime * this._speed);
                    if (this._index + 1 < this._pathData.Count)
                    {
                        pos1 = this._pathData[this._index + 1];

                    }
                    else
                    {
                        pos1 = this._pathData[this._index];
                    }
                    d = Vector3.Distance(pos0, pos1);
                    t = d / this._speed;
                }
                if (t > 0)
                {
                    this._calculateTime += Time.deltaTime;

                    // Clamping to t makes the lerp land exactly on pos1 before the next segment
                    // begins.
                    if (this._calculateTime >= t)
                    {
                        this._calculateTime = t;
                        _index++;
                    }
                    if ((EMoveControllerType)_data.MoveControllerType == EMoveControllerType.CharactorController)
                    {

                        this.MoveByCharacterController((pos1 - _target.transform.position).normalized * Time.deltaTime * _speed);
                    }
                    else
                    {
                        _target.transform.position = Vector3.Lerp(pos0, pos1, this._calculateTime / t);
                    }
                }
                else if (t == 0)
                {
                    this._target.transform.position = pos1;
                }
                this._isMoving = true;

                // After the last segment there is no next point to face, so rotation and the timer
                // reset are skipped. The lap handling below resets the timer instead.
                if (this._index > this._pathData.Count - 2)// 序列最后一个节点无须进行 RotateTarget  
                {
                    return;
                }
                RotateTarget(this._pathData[this._index], this._pathData[this._index + 1]);

                if (this._calculateTime >= t)
                {
                    this._calculateTime = 0;
                }
            }
            else
            {
                //判断是 循环的运行
                if (this._count > 0)
                {
                    // A positive count is used up one pass at a time. The end callback fires when
                    // it reaches 0, and the next frame stops at the count check above.
                    this._count--;
                    //路程运动结束
                    if (this._count == 0)
                    {
                        this._targetPathEndAction?.Invoke();
                    }
                    this._calculateTime = 0;
                    this._index = 0;
                }
                else if (this._count == 0)
                {
                    this._isMoving = false;
                }
                else if (this._count == -1)
                {
                    // A count of -1 restarts from the first point forever and never calls the end
                    // callback.
                    this._calculateTime = 0;
                    this._index = 0;
                }
                else
                {
                    this._count = 0;
                }
            }

        }

        private void MoveToLittle(float deltaTimeDistance)
        {

            while (this._overDistance < deltaTimeDistance)
            {
                // This stops before the last point, so GetNextDistance never reads past the end of
                // the list.
                if (this._index > this._pathData.Count - 2)
                {
                    break;
                }
                float nextDistance = this.GetNextDistance();
                if (nextDistance > deltaTimeDistance)
                {
                    break;
                }
                if (this._isOverDistance)
                {
                    this._overDistance += nextDistance;
                }
                else
                {
                    this._isOverDistance = true;
                    this._overDistance += nextDistance;
                }
                this._index++;
            }
            // Cleared so that each call starts accumulating from zero.
            this._overDistance = 0;
            this._isOverDistance = false;
        }

        public float GetNextDistance()
        {
            // Requires _index + 1 to be within _pathData.
            Vector3 pos0 = this._pathData[this._index];
            Vector3 pos1 = this._pathData[this._index + 1];

            return Vector3.Distance(pos0, pos1);
        }

        public void MoveByCharacterController(Vector3 position)
        {

            // Without a controller the target stays put, and the state remains START, so the log
            // repeats on each frame.
            if (_targetController == null)
            {
                DebugUtil.Log($"未获取到角色控制器组件", "#72ddddff");
                this._isMoving = false;
                return;
            }
            _targetController.Move(position);
        }

        private void RotateTarget(Vector3 startPosition, Vector3 targetPosition)
        {
            // Rotation applies only when BlRotateRole is nonzero. A zero direction, from points
            // that coincide, is skipped.
            if (_data.BlRotateRole != 0)
            {
                Vector3 dir = Vector3.Normalize(targetPosition - startPosition);
                if (dir != Vector3.zero)
                {
                    Vector3 lookAtTarget = _target.transform.position + dir;
                    _target.transform.LookAt(lookAtTarget);
                }
            }
        }

    }


}
