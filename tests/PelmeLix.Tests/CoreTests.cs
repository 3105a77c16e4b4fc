/*
 * Checks that the module starts, then the agent layer in a small inline scene and in agents.json.
 * It covers agent guids, parent and child links, layers passed down, and removal when objects are
 * destroyed by code or by DestroyAll. It also checks that a wrapper's component links back to its
 * agent and that frame updates move the object.
 */
using System.IO;
using Example;
using PelmeLix;
using ResBluePrint;
using UnityEngine;
using Xunit;

public class CoreTests
{
    /// <summary>
    /// House sets layer 3 with ChangeChildrenLayer. Door, its child, sets no layer, so the door's
    /// layer 3 comes from the house.
    /// </summary>
    private const string Scene = @"{""objects"":[
        {""name"":""House"",""guid"":""house-node"",""components"":[{""type"":""AgentComponent_ResAgentObj"",""properties"":{""resAgentObjPropertyData"":{""Guid"":""house-1"",""IsSetLayer"":true,""Layer"":3,""ChangeChildrenLayer"":true}}}]},
        {""name"":""Door"",""parent"":""House"",""guid"":""door-node"",""components"":[{""type"":""AgentComponent_ResAgentObj"",""properties"":{""resAgentObjPropertyData"":{""Guid"":""door-1""}}}]}]}";

    [Fact]
    public void ModuleStartsServiceAndBlueprintRegistry()
    {
        SceneHost.StartModule();
        Assert.True(SRSingleton<SRServiceResService>.Instance.InitFinish);
        Assert.NotEmpty(BluePrintManagerPool.Instance.TemplateDic);
    }

    [Fact]
    public void AgentsLinkParentAndChildAndGoAwayOnDestroy()
    {
        SceneHost.StartModule();
        var host = new SceneHost();
        host.Load(Scene);
        GameObject house = host.Objects["House"], door = host.Objects["Door"];
        ISRServiceResAgent houseAgent = SRServiceResAgentMgr.Ins.GetAgent(house);
        Assert.Equal("house-1", houseAgent.AgentGuid);
        Assert.Same(houseAgent, SRServiceResAgentMgr.Ins.GetAgent(door).ParentAgent);
        Assert.Equal("door-1", houseAgent.GetChildAgent("door-1").AgentGuid);
        Assert.Equal(3, door.layer);
        Assert.Equal((int)SceneMgr.SceneNodeType.Model, houseAgent.SceneNodeType);
        int doorGone = 0;
        // Counts the log line for the door's agent. The final count of 1 shows that DestroyAll
        // does not report the door again.
        Debug.OnLog = (t, m) => doorGone += m.Contains("Agent Door 销毁") ? 1 : 0;
        Object.Destroy(door); // destroyed by code: the host runs the object's wrappers' OnDestroy after the frame, once
        host.Tick(1);
        // After the frame the door's agent is gone, and the house keeps its own.
        Assert.Null(SRServiceResAgentMgr.Ins.GetAgent(door));
        Assert.Same(houseAgent, SRServiceResAgentMgr.Ins.GetAgent(house));
        host.DestroyAll();
        Debug.OnLog = null;
        Assert.Equal(1, doorGone);
        Assert.Null(SRServiceResAgentMgr.Ins.GetAgent(house));
        Assert.Null(SRServiceResAgentMgr.Ins.GetAgent(door));
    }

    [Fact]
    public void WrapperAttachesItsComponentAndUpdatesReachIt()
    {
        SceneHost.StartModule();
        var host = new SceneHost();
        host.Load(File.ReadAllText(Path.Combine(BlueprintTests.FindRoot(), "example", "scenes", "agents.json")));
        ISRServiceResAgent door = SRServiceResAgentMgr.Ins.GetAgent(host.Objects["Door"]);
        Assert.Same(door, door.GetComponent<IResBluePrintComponent>().Agent);
        Assert.Contains("\"id\":\"open\"", host.GetProperty("Door", "AgentComponent_ResBluePrintComponent", "bpInfo"));
        host.Tick(3);
        // Three frames must bring the door to z 0.6, compared to three decimal places.
        Assert.Equal(0.6f, door.AgentRealObj.transform.position.z, 3);
        host.DestroyAll();
        // After DestroyAll the agent no longer gives its components.
        Assert.True(door.GetComponent<IMoveComponent>() == null);
    }
}
