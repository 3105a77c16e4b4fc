/*
 * Groups the animated parts of a character scene object under names and sends playback commands
 * out to them. Persisted property data lists role parts (a name plus a scene guid), groups (a name
 * plus member part names), slot bindings and an auto-play setting. On load, the component resolves
 * guids to agents and builds a name-to-agents map from that data. Play, Pause, Resume and Stop
 * look a name up in that map. For each agent found, they either forward the call to that agent's
 * own role-parts component, which makes nested components recurse, or drive its animation
 * component directly. Editing methods update the map and the persisted lists together, and stored
 * slot bindings are applied after all loading finishes.
 */
using Autofac;
using System;
using PelmeLix.SlotComponent;
using System.Collections.Generic;
using UnityEngine;

namespace PelmeLix
{
    [Register]
    public class RolePartsComponent : SRComponentBase, IRolePartsComponent, ISRServiceResComponent
    {
        /// <summary>
        /// Runtime lookup from a name to agents. Part names and group names share this one key
        /// space. A part name normally maps to the single agent its scene guid resolves to, and a
        /// group name maps to the agents of all its members. Refresh calls only ever add to these
        /// lists. Several editing methods require a part's entry to hold exactly one agent before
        /// they use it.
        /// </summary>
        private Dictionary<string, List<ISRServiceResAgent>> _dicRolePartAgent = new Dictionary<string, List<ISRServiceResAgent>>();
        /// <summary>
        /// Casts the base Propertys to this component's property type; the result is null if the
        /// base holds another type, which OnAllLoadFinish checks before use.
        /// </summary>
        public RolePartsComponentProperty _rolePartsData { get { return Propertys as RolePartsComponentProperty; } }
        /// <summary>
        /// Setting this also pushes the new value as RolePartPlayFlag to every agent under the
        /// current RolePartsName. Nested role-parts components whose flag is true skip their own
        /// auto-play in Active and OnAllLoadFinish.
        /// </summary>
        public bool IsAutoPlay { 
            get { return _rolePartsData.RolePartsProperty.RolePartsPlay.IsAutoPlay; } 
            set {
                _rolePartsData.RolePartsProperty.RolePartsPlay.IsAutoPlay =value;
                ResetRolePartPlayFlag(RolePartsName, IsAutoPlay);
            } 
        }

        /// <summary>
        /// Refreshes the map entry for the name first. It then sets the flag on each listed agent's
        /// role-parts component, or on that agent's animation component when the agent is this
        /// component's own agent or has no role-parts component. An empty name does nothing.
        /// Example: name "arms" maps to agent A, which has its own role-parts component, and to
        /// this agent; with playFlag true, A's component flag and this agent's animation flag both
        /// become true.
        /// </summary>
        private void ResetRolePartPlayFlag(string rolePartsName, bool playFlag)
        {
            if (string.IsNullOrEmpty(rolePartsName))
            {
                return;
            }
            RefreshRolePartGroup(rolePartsName);
            if (_dicRolePartAgent.ContainsKey(rolePartsName))
            {
                foreach(var child in _dicRolePartAgent[rolePartsName])
                {
                    var child_com_part = child.GetComponent<RolePartsComponent>();
                    if (child_com_part != null && child != Agent)
                    {
                        child_com_part.RolePartPlayFlag = playFlag;
                    }
                    else
                    {
                        var child_com_anim = child.GetComponent<IAnimationComponent>();
                        if (child_com_anim != null)
                        {
                            child_com_anim.RolePartPlayFlag = playFlag;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Changing the name re-applies the auto-play flag to the agents under the new name; agents
        /// under the old name keep whatever flag they already had.
        /// </summary>
        public string RolePartsName
        {
            get { return _rolePartsData.RolePartsProperty.RolePartsPlay.RolePartsName; }
            set
            {
                _rolePartsData.RolePartsProperty.RolePartsPlay.RolePartsName = value;
                ResetRolePartPlayFlag(RolePartsName, IsAutoPlay);
            }
        }
        /// <summary>
        /// Only stores the clip name; it is used the next time AutoPlay runs.
        /// </summary>
        public string AnimationName {
            get { return _rolePartsData.RolePartsProperty.RolePartsPlay.AnimationName; }
            set
            {
                _rolePartsData.RolePartsProperty.RolePartsPlay.AnimationName = value;
                
            }
        }

        /// <summary>
        /// Runtime only, not persisted. A true value is set from outside, by ResetRolePartPlayFlag
        /// or by a parent's Play, and makes this component skip its own auto-play. While this
        /// component plays, a true value is also copied down to every child it reaches.
        /// </summary>
        public bool RolePartPlayFlag { get; set; } = false;

        public override void Active()
        {
            base.Active();
            // The flag is raised only for the duration of AutoPlay so that Play copies true to
            // every child it reaches. Afterwards it is lowered on this component only, so those
            // children keep true and skip their own auto-play.
            if(!RolePartPlayFlag && _rolePartsData.RolePartsProperty.RolePartsPlay.IsAutoPlay)
            {
                RolePartPlayFlag = true;
                AutoPlay();
                RolePartPlayFlag = false;
            }
        }
        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Plays only when auto-play is on and both the target name and the clip name are
        /// non-empty.
        /// </summary>
        public void AutoPlay()
        {
            if (_rolePartsData.RolePartsProperty.RolePartsPlay.IsAutoPlay
                && !string.IsNullOrEmpty(_rolePartsData.RolePartsProperty.RolePartsPlay.AnimationName)
                && !string.IsNullOrEmpty(_rolePartsData.RolePartsProperty.RolePartsPlay.RolePartsName))
            {
                Play(_rolePartsData.RolePartsProperty.RolePartsPlay.RolePartsName, _rolePartsData.RolePartsProperty.RolePartsPlay.AnimationName);
            }
        }

        /// <summary>
        /// Clears only the runtime map; the persisted lists stay as they are, and
        /// ReLoadComponentData rebuilds the map from them.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
            _dicRolePartAgent.Clear();
        }
        /// <summary>
        /// Refreshes the entry first, so a group or part added to the persisted data since load is
        /// picked up; an unknown name returns silently. Each listed agent whose role-parts
        /// component is not this one receives the same call and resolves the name in its own data,
        /// which recurses down nested characters. Any other agent, including this component's own,
        /// plays the clip on its animation component. Both callbacks are handed unchanged to every
        /// agent reached.
        /// </summary>
        public void Play(string rolePartName, string animationName, Action<string,int> playFinishcallback = null, Action<string> playBeginCallBack = null)
        {
            RefreshRolePartGroup(rolePartName);
            if(!_dicRolePartAgent.ContainsKey(rolePartName))
            {
                return; 
            }
            foreach(var child in _dicRolePartAgent[rolePartName])
            {
                var child_com_part = child.GetComponent<IRolePartsComponent>();
                // Comparing the child component's Agent with this Agent keeps the component from
                // calling itself again when its own agent is listed under the name.
                if (child_com_part != null && child_com_part.Agent != Agent)
                {
                    // Only a true flag is pushed down; a false flag leaves the child's existing
                    // value alone.
                    if(RolePartPlayFlag)
                    {
                        child_com_part.RolePartPlayFlag = RolePartPlayFlag;
                    }
                    child_com_part.Play(rolePartName, animationName, playFinishcallback, playBeginCallBack);
                }
                else
                {
                    var child_com_anim = child.GetComponent<IAnimationComponent>();
                    if (child_com_anim != null)
                    {
                        if (RolePartPlayFlag)
                        {
                            child_com_anim.RolePartPlayFlag = RolePartPlayFlag;
                        }
                        child_com_anim.Play(animationName, playFinishcallback, playBeginCallBack);
                    }
                }
            }
        }
        /// <summary>
        /// Unlike Play, this does not refresh the entry, so it only reaches names already put in
        /// the map by load, Play or an edit. Nested role-parts components are asked to pause by the
        /// same name. An animation component is paused only if IsAnimationClipPlay reports the
        /// named clip.
        /// </summary>
        public void Pause(string rolePartName, string animationName)
        {
            if (!_dicRolePartAgent.ContainsKey(rolePartName))
            {
                return;
            }
            foreach (var child in _dicRolePartAgent[rolePartName])
            {
                var child_com_part = child.GetComponent<IRolePartsComponent>();
                if (child_com_part != null && child_com_part.Agent != Agent)
                {
                    child_com_part.Pause(rolePartName, animationName);
                }
                else
                {
                    var child_com_anim = child.GetComponent<IAnimationComponent>();
                    if (child_com_anim != null 
                            && child_com_anim.IsAnimationClipPlay(animationName))
                    {
                        child_com_anim.Pause();
                    }
                }
            }
        }
        /// <summary>
        /// Follows the same lookup rules as Pause. An animation component is resumed only when
        /// GetPlayingAnimationParam returns a value for the named clip.
        /// </summary>
        public void Resume(string rolePartName, string animationName)
        {
            if (!_dicRolePartAgent.ContainsKey(rolePartName))
            {
                return;
            }
            foreach (var child in _dicRolePartAgent[rolePartName])
            {
                var child_com_part = child.GetComponent<IRolePartsComponent>();
                if (child_com_part != null && child_com_part.Agent != Agent)
                {
                    child_com_part.Resume(rolePartName, animationName);
                }
                else
                {
                    var child_com_anim = child.GetComponent<IAnimationComponent>();
                    if (child_com_anim != null
                            && child_com_anim.GetPlayingAnimationParam(animationName) != null)
                    {
                        child_com_anim.Resume();
                    }
                }
            }
        }
        /// <summary>
        /// Follows the same lookup rules as Resume. The clip name only decides whether the
        /// parameterless Stop is called on an animation component.
        /// </summary>
        public void Stop(string rolePartName, string animationName)
        {
            if (!_dicRolePartAgent.ContainsKey(rolePartName))
            {
                return;
            }
            foreach (var child in _dicRolePartAgent[rolePartName])
            {
                var child_com_part = child.GetComponent<IRolePartsComponent>();
                if (child_com_part != null && child_com_part.Agent != Agent)
                {
                    child_com_part.Stop(rolePartName, animationName);
                }
                else
                {
                    var child_com_anim = child.GetComponent<IAnimationComponent>();
                    if (child_com_anim != null
                            && child_com_anim.GetPlayingAnimationParam(animationName) != null)
                    {
                        child_com_anim.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// Walks every entry in the map and ignores names and clips. Nested role-parts components
        /// get StopAll, and every other agent has its animation component stopped. An agent listed
        /// under several names, such as a part and each group holding it, is stopped once per
        /// listing. Names not yet refreshed into the map are not reached.
        /// </summary>
        public void StopAll()
        {
            foreach (var child in _dicRolePartAgent)
            {
                foreach(var child_item in child.Value)
                {
                    var child_com_part = child_item.GetComponent<IRolePartsComponent>();
                    if (child_com_part != null && child_com_part.Agent != Agent)
                    {
                        child_com_part.StopAll();
                    }
                    else
                    {
                        var child_com_anim = child_item.GetComponent<IAnimationComponent>();
                        if (child_com_anim != null)
                        {
                            child_com_anim.Stop();
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Collects animation info for a clip, starting from any agent. If the agent has no
        /// role-parts component, the result is its own animator info, or an empty list. Otherwise
        /// that component's list for the name is walked: the agent itself adds its own info, and
        /// every other listed agent is resolved recursively, which flattens nested characters into
        /// one list. An unknown name yields an empty list. Example: agent P lists P and Q under
        /// "body", and Q has no role-parts component; the result is P's info followed by Q's.
        /// </summary>
        public List<AnimationInfo> GetRolePartAnimationInfo(ISRServiceResAgent agent,string rolePartName, string animationName)
        {
            List<AnimationInfo> animationInfos = new List<AnimationInfo>();
            var rolePartsComponent = agent.GetComponent<IRolePartsComponent>();
            var animationInfo = agent.GetComponent<IAnimationComponent>()?.GetAnimatorInfo(animationName);
            if (rolePartsComponent != null)
            {
                var child = rolePartsComponent.GetRolePartAgentsByRolePartsGroup(rolePartName);
                if (child is null)
                {
                    return animationInfos;
                }
                foreach (var item in child)
                {
                    if(item == agent)
                    {
                        if (animationInfo != null)
                        {
                            animationInfos.Add(animationInfo);
                        }
                    }
                    else
                    {
                        animationInfos.AddRange(rolePartsComponent.GetRolePartAnimationInfo(item, rolePartName, animationName));
                    }
                }
            }
            else
            {
                if (animationInfo != null)
                {
                    animationInfos.Add(animationInfo);
                }
            }
            return animationInfos;
        }
        /// <summary>
        /// Adds an existing part to a group in the map and in the persisted group list. The part
        /// must already be in the map with exactly one agent; otherwise the method logs and returns
        /// null. The group's runtime list is created if absent. The persisted item list is only
        /// updated when a group entry with that name already exists, and a name already listed is
        /// not added twice. Returns the part's agent.
        /// </summary>
        public ISRServiceResAgent AddRolePartToRolePartsGroup(string rolePartGroupName, string rolePartName)
        {
            if (string.IsNullOrEmpty(rolePartName) || string.IsNullOrEmpty(rolePartGroupName))
            {
                return null;
            }
            List<ISRServiceResAgent> rolePartsAgent = new List<ISRServiceResAgent>();
            if (_dicRolePartAgent.TryGetValue(rolePartName, out rolePartsAgent)
                && rolePartsAgent.Count == 1)
            {
                AddRoleGroupResAgent(rolePartsAgent[0], rolePartGroupName);
                //View Data
                var data = _rolePartsData.RolePartsProperty.RolePartsGroupInfo.Find(x => x.RolePartGroupName == rolePartGroupName);
                if(data != null)
                {
                    if(data.RolePartItem == null)
                    {
                        data.RolePartItem = new List<string>();
                    }
                    if(!(data.RolePartItem.Contains(rolePartName)))
                    {
                        data?.RolePartItem.Add(rolePartName);
                    }
 
                }
                return rolePartsAgent[0];
            }

            DebugUtil.Log(string.Format("AddRolePartToRolePartsGroup {0} {1} Faided", rolePartGroupName, rolePartName), "#72ddddff");
            return null;
        }

        /// <summary>
        /// Creates the list for a key on first use and keeps the agents in it unique.
        /// </summary>
        void AddRoleGroupResAgent(ISRServiceResAgent agent, string rolePartGroupName)
        {
            if (!_dicRolePartAgent.ContainsKey(rolePartGroupName))
            {
                _dicRolePartAgent.Add(rolePartGroupName, new List<ISRServiceResAgent>());
            }
            if (!(_dicRolePartAgent[rolePartGroupName].Contains(agent)))
            {
                _dicRolePartAgent[rolePartGroupName].Add(agent);
            }
        }

        /// <summary>
        /// Missing keys, and agents that are not in the list, are ignored.
        /// </summary>
        void RemoveRoleGroupResAgent(ISRServiceResAgent agent, string rolePartGroupName)
        {
            if (_dicRolePartAgent.ContainsKey(rolePartGroupName))
            {
                _dicRolePartAgent[rolePartGroupName].Remove(agent);
            }
        }
        /// <summary>
        /// Updates the runtime group list only when the part maps to exactly one agent. The name is
        /// removed from the persisted item list whenever the group entry exists, so the two can
        /// differ until the next reload.
        /// </summary>
        public void DeleteRolePartInRolePartsGroup(string rolePartGroupName, string rolePartName)
        {
            List<ISRServiceResAgent> rolePartsAgent = new List<ISRServiceResAgent>();
            if (_dicRolePartAgent.TryGetValue(rolePartName, out rolePartsAgent))
            {
                if (rolePartsAgent.Count == 1)
                {
                    RemoveRoleGroupResAgent(rolePartsAgent[0], rolePartGroupName);
                }
            }
            else
            {
                DebugUtil.Log(string.Format("_dicRolePartAgent {0} is not exit", rolePartName), "#72ddddff");
            }
            var data = _rolePartsData.RolePartsProperty.RolePartsGroupInfo.Find(x => x.RolePartGroupName == rolePartGroupName);
            //View Data
            if (data != null)
            {
                data?.RolePartItem.Remove(rolePartName);
            }
        }

        /// <summary>
        /// Creates an empty runtime list and, if missing, a persisted group entry. When the key is
        /// already in the map, the method only logs and leaves the persisted data untouched.
        /// </summary>
        public void AddRolePartGroup(string rolePartGroupName)
        {
            if (!_dicRolePartAgent.ContainsKey(rolePartGroupName))
            {
                _dicRolePartAgent.Add(rolePartGroupName, new List<ISRServiceResAgent>());
                var data = _rolePartsData.RolePartsProperty.RolePartsGroupInfo.Find(x => x.RolePartGroupName == rolePartGroupName);
                //View Data
                if(data == null)
                {
                    data = new SRRolePartsGroupList();
                    data.RolePartGroupName = rolePartGroupName;
                    _rolePartsData.RolePartsProperty.RolePartsGroupInfo.Add(data);
                }
            }
            else
            {
                DebugUtil.Log(string.Format("{0} is contain", rolePartGroupName), "#72ddddff");
            }
        }
        /// <summary>
        /// Removes the group from the map and from the persisted list separately, so either one may
        /// be absent. Because part and group names share the map, passing a part name also removes
        /// that part's runtime entry.
        /// </summary>
        public void DeleteRolePartsGroup(string rolePartGroupName)
        {
            if (_dicRolePartAgent.ContainsKey(rolePartGroupName))
            {
                _dicRolePartAgent.Remove(rolePartGroupName);
            }
            else
            {
                DebugUtil.Log(string.Format(" _dicRolePartAgent {0} is not Exit", rolePartGroupName), "#72ddddff");
            }
            var data = _rolePartsData.RolePartsProperty.RolePartsGroupInfo.Find(x => x.RolePartGroupName == rolePartGroupName);
            //View Data
            if (data != null)
            {
                _rolePartsData.RolePartsProperty.RolePartsGroupInfo.Remove(data);
            }
        }

        /// <summary>
        /// Lists group names first, then part names, each in persisted order; a name used by both a
        /// group and a part appears twice.
        /// </summary>
        public List<string> GetAllRolePartsGroupName()
        {
            List<string> AllPartName = new List<string>();
            foreach(var child in _rolePartsData.RolePartsProperty.RolePartsGroupInfo)
            {
                AllPartName.Add(child.RolePartGroupName);
            }
            foreach (var child in _rolePartsData.RolePartsProperty.RolePartsName)
            {
                AllPartName.Add(child.RolePartName);
            }
            return AllPartName;
        }
        /// <summary>
        /// Returns the map's own list, not a copy, so callers that change it change this
        /// component's state; returns null for an empty or unknown name.
        /// </summary>
        public List<ISRServiceResAgent> GetRolePartAgentsByRolePartsGroup(string rolePartName)
        {

            if(string.IsNullOrEmpty(rolePartName))
            {
                return null;
            }
            RefreshRolePartGroup(rolePartName);
            if (_dicRolePartAgent.ContainsKey(rolePartName))
            {
                return _dicRolePartAgent[rolePartName];
            }
            return null;
        }

        /// <summary>
        /// Maps a scene GameObject back to its part name by matching its agent's SceneGuid against
        /// the persisted part entries. Returns an empty string when the object, the agent or a
        /// match is missing.
        /// </summary>
        public string GetRolePartNameByRolePartObj(GameObject gameObject)
        {
            if(gameObject != null)
            {
                var rolePartObj = SRServiceResAgentMgr.Ins.GetAgent(gameObject);
                if (rolePartObj != null)
                {
                    var rolePartName = _rolePartsData.RolePartsProperty.RolePartsName.Find(x => x.SceneGuid == rolePartObj.SceneGuid)?.RolePartName;
                    if(!string.IsNullOrEmpty(rolePartName))
                    {
                        return rolePartName;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Rebuilds one map entry from persisted data and only ever adds agents. A group name takes
        /// precedence: each member name is looked up in the part list and its agent is added to the
        /// group's list, and unknown members are skipped. Otherwise the name is treated as a part
        /// and its agent is added. Example: group "legs" with items "L" and "R", both present in
        /// RolePartsName, gets both resolved agents under "legs"; an agent already there is not
        /// added twice.
        /// </summary>
        private void RefreshRolePartGroup(string rolePartName)
        {
            var groupinfo = _rolePartsData.RolePartsProperty.RolePartsGroupInfo.Find(x => x.RolePartGroupName == rolePartName);
            if (groupinfo != null)
            {
                foreach (var item in groupinfo?.RolePartItem)
                {
                    var rolepart = _rolePartsData.RolePartsProperty.RolePartsName.Find(x => x.RolePartName == item);
                    if (rolepart != null)
                    {
                        RefreshResAgentData(rolepart.SceneGuid, rolePartName);
                    }
                }
                return;
            }
            else
            {
                var rolepart = _rolePartsData.RolePartsProperty.RolePartsName.Find(x => x.RolePartName == rolePartName);
                if (rolepart != null)
                {
                    RefreshResAgentData(rolepart.SceneGuid, rolepart.RolePartName);
                }
                return;
            }
        }

        /// <summary>
        /// Logs and skips when the guid resolves to no agent.
        /// </summary>
        public void RefreshResAgentData(string objGuid, string rolePartName)
        {
            var rolePartAgent = GetResAgentByObjGuid(objGuid);
            if (rolePartAgent == null)
            {
                DebugUtil.Log(objGuid + " objGuid Get ISRServiceResComponent Failed ", "#72ddddff");
                return;
            }
            AddRoleGroupResAgent(rolePartAgent, rolePartName);
        }

        /// <summary>
        /// The base loads first, and then the runtime map is rebuilt from the freshly loaded data.
        /// </summary>
        public override void LoadingData()
        {
            base.LoadingData();
            ReLoadComponentData();
        }

        /// <summary>
        /// Runs only when the property data has the expected type. Auto-play happens first, then
        /// the stored slot bindings are applied, and then the stored part guids are rewritten from
        /// the resolved agents.
        /// </summary>
        public override void OnAllLoadFinish()
        {
            if(_rolePartsData != null)
            {
                base.OnAllLoadFinish();
                if (!RolePartPlayFlag && _rolePartsData.RolePartsProperty.RolePartsPlay.IsAutoPlay)
                {
                    RolePartPlayFlag = true;
                    AutoPlay();
                    RolePartPlayFlag = false;
                }
                AutoBindAction();
                RefreshGUID();
            }
        }

        /// <summary>
        /// Applies every stored binding through SlotBindAction; entries that cannot be applied only
        /// produce a log line.
        /// </summary>
        void AutoBindAction()
        {
            if (_rolePartsData?.RolePartsProperty.RolePartsBindData is not null)
            {
                foreach (var child in _rolePartsData?.RolePartsProperty.RolePartsBindData)
                {
                    SlotBindAction(child.SlotObjName, child.SlotName, child.SlotBindObjName, child.SlotBindName);
                }
            }
        }
        /// <summary>
        /// For each part whose guid resolves, the stored guid is overwritten with the agent's
        /// SceneGuid; unresolved entries keep their old value.
        /// </summary>
        void RefreshGUID()
        {
            foreach (var child in _rolePartsData.RolePartsProperty.RolePartsName)
            {
                var resagent = GetResAgentByObjGuid(child.SceneGuid);
                if (resagent == null)
                {
                    DebugUtil.Log(child.SceneGuid + " objGuid Get ISRServiceResComponent Failed ", "#72ddddff");
                    continue;
                }
                child.SceneGuid = resagent.SceneGuid;
            }
        }
        /// <summary>
        /// Clears and rebuilds the map from persisted data. Parts go first because each group is
        /// filled by looking up its members' part entries, which must already hold exactly one
        /// agent. Empty member names are skipped, and unresolved ones are logged.
        /// </summary>
        public void ReLoadComponentData()
        {
            _dicRolePartAgent.Clear();
            foreach(var child in _rolePartsData.RolePartsProperty.RolePartsName)
            {
                var resagent = GetResAgentByObjGuid(child.SceneGuid);
                if(resagent == null)
                {
                    DebugUtil.Log(child.SceneGuid + " objGuid Get ISRServiceResComponent Failed ", "#72ddddff");
                    continue;
                }
                AddRoleGroupResAgent(resagent, child.RolePartName);
            }
            foreach (var child in _rolePartsData.RolePartsProperty.RolePartsGroupInfo)
            {
                if(child.RolePartItem != null)
                {
                    foreach(var child2 in child.RolePartItem)
                    {
                        if(!string.IsNullOrEmpty(child2))
                        {
                            List<ISRServiceResAgent> rolePartsAgent = new List<ISRServiceResAgent>();
                            if (_dicRolePartAgent.TryGetValue(child2, out rolePartsAgent)
                                && rolePartsAgent.Count == 1)
                            {
                                AddRoleGroupResAgent(rolePartsAgent[0], child.RolePartGroupName);
                            }
                            else
                            {
                                DebugUtil.Log(string.Format("ReLoadComponentData {0} {1} not add succeed", child, child2), "#72ddddff");
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns this component's own agent when the guid matches its AgentGuid; otherwise
        /// returns the child agent found by GetChildAgent, or null.
        /// </summary>
        private ISRServiceResAgent GetResAgentByObjGuid(string guid)
        {
            if(Agent.AgentGuid == guid)
            {
                return Agent;
            }
            var resAgent = Agent.GetChildAgent(guid);
            if (resAgent == null)
            {
                DebugUtil.Log(" Can not Find ISRServiceResAgent Through Guid " + guid, "#72ddddff");
                return null;
            }
            return resAgent;
        }

        /// <summary>
        /// Applies one binding. All four names must be non-empty, and both part names must exist in
        /// the persisted part list; both parts are then refreshed into the map. The slot part's
        /// single agent must carry a slot component. BindActionByName receives the slot name, this
        /// agent's real object, the bound part's guid and the bind name. Any failure along the way
        /// is logged.
        /// </summary>
        public void SlotBindAction(string slotObjName, string slotName,string bindObjName,string bindName)
        {
            if(string.IsNullOrEmpty(slotObjName)
                || string.IsNullOrEmpty(slotName)
                || string.IsNullOrEmpty(bindObjName)
                || string.IsNullOrEmpty(bindName) )
            {
                return;
            }
            var slotGuid = _rolePartsData?.RolePartsProperty?.RolePartsName.Find(x => x.RolePartName == slotObjName)?.SceneGuid;
            if(string.IsNullOrEmpty(slotGuid))
            {
                DebugUtil.Log(" slotGuid Can not Find ", "#72ddddff");
                return;
            }
            var bindSlotGuid = _rolePartsData?.RolePartsProperty?.RolePartsName.Find(x => x.RolePartName == bindObjName)?.SceneGuid;
            if (string.IsNullOrEmpty(bindSlotGuid))
            {
                DebugUtil.Log(" bindSlotGuid Can not Find ", "#72ddddff");
                return;
            }
            RefreshResAgentData(slotGuid, slotObjName);
            RefreshResAgentData(bindSlotGuid, bindObjName);
            List<ISRServiceResAgent> slotAgent = new List<ISRServiceResAgent>();
            if (_dicRolePartAgent.TryGetValue(slotObjName, out slotAgent)
                && slotAgent.Count == 1)
            {
                var com = slotAgent[0].GetComponent<SlotComponent.ISlotComponent>();
                if (com != null && com.BindActionByName(slotName, Agent.AgentRealObj, bindSlotGuid, bindName))
                {
                    return;
                }
            }
            DebugUtil.Log("SlotBindAction Failed", "#72ddddff");
        }
        /// <summary>
        /// Checks the same conditions as SlotBindAction but does not refresh the map, so the slot
        /// part must already be mapped to one agent. A missing slot component is not logged, and
        /// the outcome of RemoveBindByName is not checked.
        /// </summary>
        public void RemoveBindAction(string slotObjName, string slotName, string bindObjName, string bindName)
        {
            if (string.IsNullOrEmpty(slotObjName)
                || string.IsNullOrEmpty(slotName)
                || string.IsNullOrEmpty(bindObjName)
                || string.IsNullOrEmpty(bindName))
            {
                return;
            }
            var slotGuid = _rolePartsData?.RolePartsProperty?.RolePartsName.Find(x => x.RolePartName == slotObjName)?.SceneGuid;
            if (string.IsNullOrEmpty(slotGuid))
            {
                DebugUtil.Log(" slotGuid Can not Find ", "#72ddddff");
                return;
            }
            var bindSlotGuid = _rolePartsData?.RolePartsProperty?.RolePartsName.Find(x => x.RolePartName == bindObjName)?.SceneGuid;
            if (string.IsNullOrEmpty(bindSlotGuid))
            {
                DebugUtil.Log(" bindSlotGuid Can not Find ", "#72ddddff");
                return;
            }
            List<ISRServiceResAgent> slotAgent = new List<ISRServiceResAgent>();
            if (_dicRolePartAgent.TryGetValue(slotObjName, out slotAgent)
                && slotAgent.Count == 1)
            {
                var com = slotAgent[0].GetComponent<SlotComponent.ISlotComponent>();
                com?.RemoveBindByName(slotName, Agent.AgentRealObj, bindSlotGuid, bindName);
                return;
            }
            DebugUtil.Log("RemoveBindAction Failed", "#72ddddff");
        }

        /// <summary>
        /// Appends the binding unless one with the same four names is already stored; the
        /// comparison is by value, not by instance.
        /// </summary>
        public void AddBindActionData(SRRolePartBindActionData data)
        {
            var sameone = _rolePartsData?.RolePartsProperty?.RolePartsBindData.Find(
                (binddata) => { 
                               return data.SlotBindName == binddata.SlotBindName && 
                               data.SlotName == binddata.SlotName && 
                               data.SlotObjName == binddata.SlotObjName && 
                               data.SlotBindObjName == binddata.SlotBindObjName; });
            if(sameone != null)
            {
                return;
            }
            _rolePartsData?.RolePartsProperty?.RolePartsBindData.Add(data);
        }

        /// <summary>
        /// Builds a binding from the four names and applies the same duplicate rule. The bind
        /// object name is the second argument and the slot name the third.
        /// </summary>
        public void AddBindActionData(string slotObjName, string bindSlotObjName, string slotName, string slotBindName)
        {
            var sameone = _rolePartsData?.RolePartsProperty?.RolePartsBindData.Find(
                (data) => {
                    return data.SlotBindName == slotBindName &&
                            data.SlotName == slotName &&
                            data.SlotObjName == slotObjName &&
                            data.SlotBindObjName == bindSlotObjName;
                });
            if (sameone != null)
            {
                return;
            }
            var data_tmp = new SRRolePartBindActionData() { SlotObjName = slotObjName, SlotBindObjName = bindSlotObjName, SlotName = slotName, SlotBindName = slotBindName };
            _rolePartsData?.RolePartsProperty?.RolePartsBindData.Add(data_tmp);
        }
        /// <summary>
        /// Removes the first binding that matches all four names; with no match, nothing is
        /// removed.
        /// </summary>
        public void RemoveBindActionData(string slotObjName, string bindSlotObjName, string slotName, string slotBindName)
        {
            var sameone = _rolePartsData?.RolePartsProperty.RolePartsBindData.Find(
                (data) => {
                    return data.SlotBindName == slotBindName &&
                            data.SlotName == slotName &&
                            data.SlotObjName == slotObjName &&
                            data.SlotBindObjName == bindSlotObjName;
                });
            _rolePartsData?.RolePartsProperty?.RolePartsBindData.Remove(sameone);
        }

        public void RemoveBindActionData(SRRolePartBindActionData data)
        {
            _rolePartsData?.RolePartsProperty?.RolePartsBindData.Remove(data);
        }

        /// <summary>
        /// Assigns a guid to a part name. An existing name is moved: its old agent leaves the
        /// name's list, the stored guid is replaced, and the new agent is added if it resolves. A
        /// new name is stored even when its guid does not resolve, and then only a log line
        /// results. Group lists that held the old agent are not updated.
        /// </summary>
        public void AddRolePartName(string objGuid, string rolePartName)
        {
            var sameone = _rolePartsData?.RolePartsProperty?.RolePartsName.Find(x => x.RolePartName == rolePartName);
            if (sameone != null)
            { 
                var formeragent = GetResAgentByObjGuid(sameone.SceneGuid);
                RemoveRoleGroupResAgent(formeragent, rolePartName);
                sameone.SceneGuid = objGuid;
                var resagent = GetResAgentByObjGuid(objGuid);
                if (resagent != null)
                {
                    AddRoleGroupResAgent(resagent, rolePartName);
                }
                return;
            }
            var data = new SRRolePartName() { SceneGuid = objGuid, RolePartName = rolePartName };
            _rolePartsData?.RolePartsProperty?.RolePartsName.Add(data);
            var rolePartAgent = GetResAgentByObjGuid(objGuid);
            if (rolePartAgent == null)
            {
                DebugUtil.Log(objGuid + " objGuid Get ISRServiceResComponent Failed ", "#72ddddff");
                return;
            }
            AddRoleGroupResAgent(rolePartAgent, rolePartName);
        }
        /// <summary>
        /// The duplicate check is by instance. A different object carrying an existing name is
        /// still appended, and if it resolves to another agent, that name's map entry then holds
        /// two agents.
        /// </summary>
        public void AddRolePartName(SRRolePartName RolePart)
        {
            var sameone = _rolePartsData?.RolePartsProperty?.RolePartsName.Find(x => ReferenceEquals(x, RolePart));
            if (sameone != null)
            {
                return;
            }
            _rolePartsData?.RolePartsProperty?.RolePartsName.Add(RolePart);
            var rolePartAgent = GetResAgentByObjGuid(RolePart.SceneGuid);
            if (rolePartAgent == null)
            {
                DebugUtil.Log(RolePart.SceneGuid + " objGuid Get ISRServiceResComponent Failed ", "#72ddddff");
                return;
            }
            AddRoleGroupResAgent(rolePartAgent, RolePart.RolePartName);
        }
        /// <summary>
        /// Removes the stored entry and the map entry for the name. Groups that list the name keep
        /// it in their item lists and keep its agent in their runtime lists. Nothing happens if the
        /// name is not stored.
        /// </summary>
        public void RemoveRolePartByName(string rolePartName)
        {
            var sameone = _rolePartsData?.RolePartsProperty?.RolePartsName.Find(x => x.RolePartName == rolePartName);
            if(sameone != null)
            {
                _rolePartsData?.RolePartsProperty?.RolePartsName.Remove(sameone);
                if(_dicRolePartAgent.ContainsKey(rolePartName))
                {
                    _dicRolePartAgent.Remove(rolePartName);
                }
            }
        }
        /// <summary>
        /// Reports no dependency information by returning an empty string.
        /// </summary>
        public override string GetDependNugetInfo()
        {
            return string.Empty;
        }

    }
}
