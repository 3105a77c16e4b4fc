/*
 * Wraps an NDAnimationSystem agent for one object and plays the clips configured in the
 * component's property data. Each clip is stored as an AnimationInfo, and each clip that is
 * started gets an AnimationPlayingData record in animationPlayingDatas holding its name, play
 * count, callbacks, parameters and layer. Init makes sure an Animator exists and obtains m_Agent,
 * and Active or OnAllLoadFinish may then auto-play the default clip. Play replaces all records
 * with one, while PlayWithLayer replaces only the record of the same name, so several layers can
 * be tracked at once. Pause, Resume, Stop and the per-layer variants forward to the agent or layer
 * and keep each record's IsPlaying flag in step.
 */
using LitJson;
using NDAnimationSystem;
using System;
using System.Collections.Generic;

namespace PelmeLix{
    using UnityEngine;
    using Autofac;
    [Autofac.Register]
    class AnimationComponent : SRComponentBase, IAnimationComponent,ISRServiceResComponent
    {
        /// <summary>
        /// Per-object playback agent from AnimationPlayer. It is null before Init and after
        /// Destroy, and Pause, Resume and Stop do nothing while it is null.
        /// </summary>
        private AnimationAgent m_Agent;
        /// <summary>
        /// Records of clips started through Play or PlayWithLayer. Lookups by name use Find, so
        /// only the first record with a given name is ever seen. A record is removed once a
        /// non-looping clip finishes a pass.
        /// </summary>
        private List<AnimationPlayingData> animationPlayingDatas = new List<AnimationPlayingData>();

        #region 生命周期
        public override void Init()
        {
            base.Init();

            // Makes sure the object carries an Animator before the agent is fetched below.
            if (this.Agent.AgentRealObj.GetComponent<Animator>() == null)
            {
                this.Agent.AgentRealObj.AddComponent<Animator>();
            }
          
            m_Agent = AnimationPlayer.GetAgent(Agent.AgentRealObj);

        }

        public override void Active()
        {
            base.Active();
            // Auto-play is skipped while RolePartPlayFlag is set. AutoPlay checks IsAutoPlay again
            // and also requires a non-empty default name.
            if (!RolePartPlayFlag)
                if (this._animationData.AnimationProperty.IsAutoPlay)
                {
                    AutoPlay();
                }
		}

		public override void Destroy()
		{
            base.Destroy();
            // The records are dropped and the agent reference is released, but m_Agent is not
            // asked to stop first.
            animationPlayingDatas.Clear();
            m_Agent = null;
        }
        #endregion

        /// <summary>
        /// True when any record has IsPlaying set. A finished non-looping clip no longer counts,
        /// because the completion callback built in SetParams has already removed its record.
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                foreach (AnimationPlayingData curAnimaData in animationPlayingDatas)
                {
                    if (curAnimaData.IsPlaying)
                    {
                        return true;
                    }
                }
                return false;
            }

        }
        /// <summary>
        /// 某个动画当前是否正在播放
        /// </summary>
        /// <param name="animationName"></param>
        /// <returns></returns>
        public bool IsAnimationClipPlay(string animationName)
        {
            // Looks only at tracked records. A clip that finished once without looping, or that
            // was cleared by Play or Stop, reports false.
            AnimationPlayingData curAnimaData = animationPlayingDatas.Find(x => { return x.AnimationName == animationName; });
            if (curAnimaData != null)
            {
                return curAnimaData.IsPlaying;
            }

            return false;
        }

        /// <summary>
        /// 是否部件播放动画
        /// </summary>
        public bool RolePartPlayFlag { get; set; } = false;

        /// <summary>
        /// Called from both Active and OnAllLoadFinish. If the default clip is already tracked as
        /// playing, Play returns its existing layer instead of restarting it.
        /// </summary>
        public void AutoPlay() {
            if (this._animationData.AnimationProperty.IsAutoPlay && !string.IsNullOrEmpty(this._animationData.AnimationProperty.AnimationDefaultName))
			{
                this.Play(_animationData.AnimationProperty.AnimationDefaultName);
            }
        }

        /// <summary>
        /// Typed view of Propertys, or null if Propertys is another property type. The lookup
        /// methods tolerate null through their null-conditional chains, but the auto-play and
        /// default-name accessors dereference it directly and need it to be set.
        /// </summary>
        public AnimationComponentProperty _animationData => Propertys as AnimationComponentProperty;


        #region 播放控制

        /// <summary>
        /// Copies an AnimationInfo's double values into the float-based AnimationParam and links
        /// the param to playingData. The completion handling lives in the callback below.
        /// playingData must be non-null even though the callback checks it, because the last line
        /// writes to it.
        /// </summary>
        public void SetParams(AnimationParam param, AnimationInfo info, AnimationPlayingData playingData)
        {
            param.Speed = (float)info.Speed;
            param.StartTime = (float)info.StartTime;
            param.EndTime = (float)info.EndTime;
            param.Reverse = info.IsReverse;
            param.Loop = info.IsLoop;
            param.ExcessiveTime = (float)info.ExcessiveTime;
            // Runs after each completed pass: PlayCount goes 1, 2, 3 and FinishCallBack receives
            // the name with that count. Example: a non-looping clip that finishes once calls back
            // with 1 and its record is removed. With Loop true the record stays and IsPlaying is
            // set back to true.
            param.PlayOnceCallback = delegate (ProgressData data)
            {

                if (playingData != null)
                {
                    playingData.PlayCount++;

                    playingData.FinishCallBack?.Invoke(playingData.AnimationName, playingData.PlayCount);



                    // Reads the live Param rather than the AnimationInfo, so a SetIsLoop call made
                    // during playback decides whether the record survives.
                    if (playingData.Param != null && playingData.Param.Loop)
                    {
                        playingData.IsPlaying = true;
                    }
                    else
                    {
                        animationPlayingDatas.Remove(playingData);

                    }
                }


            };
            param.IsStopWhenFinish = false;
            playingData.Param = param;
        }

        /// <summary>
        /// 设置Animator中动画片段播放速度
        /// </summary>
        /// <param name="animationName"></param>
        /// <param name="speed"></param>
        public void SetAnimatorSpeed(string animationName, float speed)
        {
            // Updates the stored AnimationInfo, so later plays use the new speed, and also the
            // Param of the tracked record. Either step is skipped when its target is missing.
            AnimationInfo info = this.GetAnimatorInfo(animationName);

            if (info != null)
            {
                info.Speed = speed;
            }

            AnimationPlayingData animationPlayingData = animationPlayingDatas.Find(x => { return x.AnimationName == animationName; });

            if (animationPlayingData != null && animationPlayingData.Param != null)
            {
                animationPlayingData.Param.Speed = speed;
            }
        }


        public void Pause()
        {

            // Every record is marked as not playing, so IsPlaying becomes false. A following Play
            // of the same name then builds a fresh record instead of returning the paused layer.
            if (m_Agent != null)
            {
                m_Agent.Pause();

                foreach (AnimationPlayingData curObj in animationPlayingDatas)
                {
                    curObj.IsPlaying = false;
                }
            }
         
        }

        public void Resume()
        {
            if (m_Agent != null)
            {
                m_Agent.Resume();

                // All records are marked as playing again, including ones paused individually with
                // PauseWithLayer.
                foreach (AnimationPlayingData curObj in animationPlayingDatas)
                {
                    curObj.IsPlaying = true;
                }

            }
           
        }

        public void Stop()
        {
            if (m_Agent != null)
            {
                // The agent is told to stop only when something is tracked. The list is cleared in
                // every case as long as m_Agent exists.
                if (animationPlayingDatas?.Count != 0)
                    m_Agent.Stop();

                animationPlayingDatas.Clear();
            }

        }
        /// <summary>
        ///  播放Animator 中动画片段
        /// </summary>
        /// <param name="animationName"></param>
        /// <returns></returns>
        public LayerAgent Play(string animationName, Action<string,int> playFinishcallback = null, Action<string> playBeginCallBack = null)
        {
            // An empty or null name returns null without touching any state.
            if (string.IsNullOrEmpty(animationName))
            {
                return null;
            }

            AnimationPlayingData animationPlayingData = animationPlayingDatas.Find(x => { return x.AnimationName == animationName; });

            // Playing a clip already tracked as playing returns its current layer and changes
            // nothing. The callbacks passed in this call are not attached.
            if (animationPlayingData != null && animationPlayingData.layerAgent != null && animationPlayingData.IsPlaying)
            {
                return animationPlayingData.layerAgent;
            }

            // An unknown name (no AnimationInfo) returns null and leaves the current records
            // intact. Only a known name clears them.
            AnimationInfo info = this.GetAnimatorInfo(animationName);

            if (info != null)
            {
                // Play keeps a single record, so every other tracked clip, including layered ones,
                // is forgotten here.
                animationPlayingDatas.Clear();

                AnimationPlayingData curAnimationData = new AnimationPlayingData();
                curAnimationData.AnimationName = animationName;
                if (playFinishcallback != null)
                {
                    curAnimationData.FinishCallBack = playFinishcallback;
                }
               
                curAnimationData.IsPlaying = true;
                curAnimationData.PlayCount = 0;



                AnimationParam param = new AnimationParam();
                SetParams(param, info, curAnimationData);

                // If m_Agent is null, the layer is null but the record is still added with
                // IsPlaying true. playBeginCallBack fires only when the agent reports Success.
                var layer = m_Agent?.Play(info.AnimationGuid, param, data =>
                {
                    if (data.Success)
                        playBeginCallBack?.Invoke(animationName);
                });

                curAnimationData.layerAgent = layer;

                animationPlayingDatas.Add(curAnimationData);

                return layer;

            }
            return null;

        }

        /// <summary>
        /// 获取所有相关动画信息
        /// </summary>
        /// <returns></returns>
        public AnimationInfo[] GetAllAnimatorInfo()
        {
            // Returns a new array of the configured infos, which themselves are shared with the
            // list. Returns null if any link in the chain is null.
            return _animationData?.AnimationProperty?.AnimationInfos?.AnimationInfoList?.ToArray();
        }

        /// <summary>
        /// 获取单独动画信息
        /// </summary>
        /// <param name="animationName"></param>
        /// <returns></returns>
        public AnimationInfo GetAnimatorInfo(string animationName) {

            if (_animationData?.AnimationProperty?.AnimationInfos?.AnimationInfoList == null)
            {
                return null;
            }
            else
            {
                // Linear search that returns the first info whose name matches exactly. A later
                // info with the same name is never found.
                foreach (AnimationInfo info in _animationData.AnimationProperty.AnimationInfos.AnimationInfoList)
                {
                    if (info.AnimationName == animationName)
                    {
                        return info;
                    }
                }
            }

            return null;
           
        }
        /// <summary>
        /// 分层播放
        /// </summary>
        /// <param name="animationName"></param>
        /// <returns></returns>
        public LayerAgent PlayWithLayer(string animationName,Action<string,int> playFinishcallback = null, Action<string> playBeginCallBack = null)
        {
            // Same flow as Play, except only the record with this name is replaced. Clips started
            // on other layers stay tracked.
            AnimationInfo info = this.GetAnimatorInfo(animationName);

            AnimationPlayingData animationPlayingData = animationPlayingDatas.Find(x => { return x.AnimationName == animationName; });
            if (animationPlayingData != null && animationPlayingData.layerAgent != null && animationPlayingData.IsPlaying)
            {
                return animationPlayingData.layerAgent;
            }

            if (info != null)
            {
                // When there is no earlier record this removes null, which just returns false.
                animationPlayingDatas.Remove(animationPlayingData);

                AnimationPlayingData curAnimationData = new AnimationPlayingData();
                curAnimationData.AnimationName = animationName;
                
                if (playFinishcallback != null)
                {
                    curAnimationData.FinishCallBack = playFinishcallback;
                }
                curAnimationData.IsPlaying = true;
                curAnimationData.PlayCount = 0;



                AnimationParam param = new AnimationParam();
                SetParams(param, info, curAnimationData);
                var layer = m_Agent.PlayWith(info.AnimationGuid, param,data => {
                    if (data.Success)
                        playBeginCallBack?.Invoke(animationName);
                });
                curAnimationData.layerAgent = layer;

                animationPlayingDatas.Add(curAnimationData);

                return layer;
               
            }

            return null;
        }

        /// <summary>
        /// 设置某个动画层速度
        /// </summary>
        /// <param name="layer"></param>
        /// <param name="speed"></param>
        public void SetAnimatorLayerSpeed(LayerAgent layer, float speed)
        {
            // Only the layer's speed changes. Unlike SetAnimatorSpeed, the record's Param.Speed
            // and the stored AnimationInfo keep their values.
            if (layer != null)
            {
                layer.SetSpeed(speed);
            }
        }

        public void PauseWithLayer(LayerAgent layer)
        {
            if (layer != null)
            {
                layer.Pause();

                // Records are matched by layer reference. A layer not tracked here is still
                // paused, but no flag changes.
                AnimationPlayingData animationPlayingData = animationPlayingDatas.Find(x => { return x.layerAgent == layer; });

                if (animationPlayingData != null)
                {
                    animationPlayingData.IsPlaying = false;
                }
            }
        }

        public void StopWithLayer(LayerAgent layer)
        {
            if (layer != null)
            {
                // Stopping removes the record, so IsAnimationClipPlay and GetPlayingAnimationParam
                // then treat the clip as not playing.
                layer.Stop();

                AnimationPlayingData animationPlayingData = animationPlayingDatas.Find(x => { return x.layerAgent == layer; });

                if (animationPlayingData != null)
                {
                    animationPlayingDatas.Remove(animationPlayingData);
                }

            }
        }
        public void ResumeWithLayer(LayerAgent layer)
        {
            if (layer != null)
            {
                // Reverse of PauseWithLayer: resumes the layer and sets its record back to
                // playing.
                layer.Resume();

                AnimationPlayingData animationPlayingData = animationPlayingDatas.Find(x => { return x.layerAgent == layer; });

                if (animationPlayingData != null)
                {
                    animationPlayingData.IsPlaying = true;
                }

            }
        }
        #endregion

        #region set/get内容
        /// <summary>
        /// Resolves a configured name to the guid handed to the agent. Returns null when the name
        /// is not configured.
        /// </summary>
        private string GetAnimationGuid(string animationName)
        {
            AnimationInfo info = this.GetAnimatorInfo(animationName);
            if (info != null && info.AnimationName == animationName)
            {
                return info.AnimationGuid;
            }
            return null;
        }

        /// <summary>
        /// 将要播放动画列表添加
        /// </summary>
        /// <param name="AnimationName"></param>
        /// <param name="AnimationGuid"></param>
        /// <param name="IsLoop"></param>
        /// <param name="IsReverse"></param>
        /// <param name="Speed"></param>
        /// <param name="ExcessiveTime"></param>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        public void AddAnimationInfos(string AnimationName, string AnimationGuid, bool IsLoop, bool IsReverse, double Speed, double ExcessiveTime, double StartTime, double EndTime)
        {
            // Appends without checking for an existing name. Because GetAnimatorInfo returns the
            // first match, a second info with the same name is never used. The null-conditional
            // chain guards only down to AnimationInfos.
            AnimationInfo info = new AnimationInfo();
            info.AnimationName = AnimationName;
            info.AnimationGuid = AnimationGuid;
            info.IsLoop = IsLoop;
            info.IsReverse = IsReverse;
            info.Speed = Speed;
            info.ExcessiveTime = ExcessiveTime;
            info.StartTime = StartTime;
            info.EndTime = EndTime;

            _animationData?.AnimationProperty?.AnimationInfos?.AnimationInfoList.Add(info);
        }

        /// <summary>
        /// 将要播放动画列表添加
        /// </summary>
        /// <param name="animationinfo"></param>
        public void AddAnimationInfos(AnimationInfo animationinfo)
        {

            _animationData?.AnimationProperty?.AnimationInfos?.AnimationInfoList.Add(animationinfo);

        }
        /// <summary>
        /// 设置某个动画片段循环
        /// </summary>
        /// <param name="animationName"></param>
        /// <param name="bLoop"></param>
        public void SetIsLoop(string animationName, bool bLoop)
        {
            // Updates both the stored info and the live Param of the tracked record. The
            // completion callback reads the live Param, so this decides whether a running clip's
            // record is kept after its current pass.
            AnimationInfo info = this.GetAnimatorInfo(animationName);
            if (info != null)
            {
                info.IsLoop = bLoop;
            }

            AnimationPlayingData animationPlayingData = animationPlayingDatas.Find(x => { return x.AnimationName == animationName; });

            if (animationPlayingData != null && animationPlayingData.Param != null)
            {
                animationPlayingData.Param.Loop = bLoop;
            }
        }
        /// <summary>
        /// 获取某个动画片段是否循环
        /// </summary>
        /// <param name="animationName"></param>
        /// <returns></returns>
        public bool GetIsLoop(string animationName)
        {
            // Reads only the stored info and returns false for unknown names.
            AnimationInfo info = this.GetAnimatorInfo(animationName);
            if (info != null)
            {
                return info.IsLoop;
            }

            return false;
        }

        public void SetIsAutoPlay(bool bAuto)
        {
            // A change here takes effect at the next Active or OnAllLoadFinish, both of which
            // consult IsAutoPlay.
            _animationData.AnimationProperty.IsAutoPlay = bAuto;
        }

        public bool GetIsAutoPlay()
        {
            return _animationData.AnimationProperty.IsAutoPlay;
        }

        public void SetAnimationDefaultName(string animationName)
        {
            _animationData.AnimationProperty.AnimationDefaultName = animationName;
        }

        public string GetAnimationDefaultName()
        {
            return _animationData.AnimationProperty.AnimationDefaultName;
        }

        /// <summary>
        /// 获取当前播放的动画，播放参数
        /// </summary>
        /// <param name="animationName"></param>
        /// <returns></returns>
        public AnimationParam GetPlayingAnimationParam(string animationName)
        {
            // Returns the same param instance the record holds, or null when the clip is not
            // tracked.
            AnimationPlayingData animationPlayingData = animationPlayingDatas.Find(x => { return x.AnimationName == animationName; });

            if (animationPlayingData != null)
            {
                return animationPlayingData.Param;
            }

            return null;
        }

        /// <summary>
        /// 删除AnimationInfo
        /// </summary>
        /// <param name="animationinfo"></param>
        public void RemoveAnimationInfos(AnimationInfo animationinfo)
        {
            // Removes by reference. A record that is already playing this info is left untouched.
            _animationData?.AnimationProperty?.AnimationInfos?.AnimationInfoList.Remove(animationinfo);
        }



        /// <summary>
        /// 获取某一个动画播放的动画层代理
        /// </summary>
        /// <param name="animationName"></param>
        /// <returns></returns>
        public LayerAgent GetAnimationLayerAgent(string animationName)
        {
            // Returns null when the clip is not tracked, or when it was started while m_Agent was
            // null.
            AnimationPlayingData animationPlayingData = animationPlayingDatas.Find(x => { return x.AnimationName == animationName; });

            if (animationPlayingData != null)
            {
                return animationPlayingData.layerAgent;
            }

            return null;
        }

        #endregion

        public override void LoadingData()
        {
            base.LoadingData();

            // A leftover AnimationDatas component is destroyed at once and the tracked records are
            // cleared with it. The agent is then fetched again for the reloaded object.
            if (this.Agent.AgentRealObj.GetComponent<AnimationDatas>() != null)
            {
                GameObject.DestroyImmediate(this.Agent.AgentRealObj.GetComponent<AnimationDatas>());

                animationPlayingDatas.Clear();
            }

            m_Agent = AnimationPlayer.GetAgent(Agent.AgentRealObj);
        }

        public override void OnAllLoadFinish()
        {
            base.OnAllLoadFinish();
            // Second auto-play entry point, used after loading completes. It applies the same
            // RolePartPlayFlag and IsAutoPlay conditions as Active.
            if (!RolePartPlayFlag)
                if (this._animationData.AnimationProperty.IsAutoPlay)
                {
                    AutoPlay();
                }
        }

        public override string GetDependNugetInfo()
        {
            return string.Empty;
        }
    }

}
