/*
 * Drives the RPG animator state machine from the example scene rpg.json. Float and trigger
 * parameters are set on the "Hero" agent, the host is ticked, and the order in which states start
 * playing is recorded through the play-begin callback. The tests check the states against the
 * animation component and the hero's movement. LoadScene can drop the player object and scene
 * events so only the animator acts, and it can edit the JSON before loading to set up transitions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Example;
using Newtonsoft.Json.Linq;
using PelmeLix;
using UnityEngine;
using Xunit;

public class RpgTests
{
    /// <summary>Loads example/scenes/rpg.json; without the player object and events unless withPlayer.</summary>
    private static SceneHost LoadScene(bool withPlayer, Action<JObject> edit = null)
    {
        SceneHost.StartModule();
        // The file is found from the repository root, so these tests rely on the example folder
        // being present.
        JObject scene = JObject.Parse(File.ReadAllText(Path.Combine(BlueprintTests.FindRoot(), "example", "scenes", "rpg.json")));
        if (!withPlayer)
        {
            // Objects[1] is the player; the events are cleared with it so nothing drives
            // parameters except the test.
            scene["objects"][1].Remove();
            scene["events"] = new JArray();
        }
        // Edits apply to the parsed JSON before loading, so they change what the components
        // deserialise.
        edit?.Invoke(scene);
        // The vertical axis is reset before loading so a value set by an earlier test cannot drive
        // the hero.
        Input.SetAxis("Vertical", 0);
        var host = new SceneHost();
        host.Load(scene.ToString());
        return host;
    }

    /// <summary>
    /// The animator data is reached by fixed indices (first object, fourth component), so
    /// reordering rpg.json breaks this lookup.
    /// </summary>
    private static JObject Animator(JObject scene) => (JObject)scene["objects"][0]["components"][3]["properties"]["RpgAnimatorInfo"];

    private static T Component<T>(SceneHost host, string obj) where T : ISRServiceResComponent
    {
        return SRServiceResAgentMgr.Ins.GetAgent(host.Objects[obj]).GetComponent<T>();
    }

    [Fact]
    public void SpeedParamSwitchesIdleToRunWhichPlaysAndMovesThenBack()
    {
        var host = LoadScene(false);
        var rpg = Component<IRPGAnimatorComponent>(host, "Hero");
        var anim = Component<IAnimationComponent>(host, "Hero");
        var begun = new List<string>();
        rpg.AddStateAnimationPlayBeginCallBack(begun.Add);
        // Before any parameter is set, the hero starts in idle.
        Assert.True(anim.IsAnimationClipPlay("idle"));

        rpg.SetFloatParam("Speed", 1);
        host.Tick(1);
        // A single tick after raising Speed is enough for run to begin.
        Assert.Equal(new[] { "run" }, begun);
        Assert.True(anim.IsAnimationClipPlay("run"));
        host.Tick(4);
        // After five ticks with run playing, the hero has moved to z = 1.
        Assert.Equal(1f, host.Objects["Hero"].transform.position.z, 3);

        rpg.SetFloatParam("Speed", 0);
        host.Tick(3);
        Assert.Equal(new[] { "run", "idle" }, begun);
        // Once idle begins the hero stops, so z stays at 1.
        Assert.Equal(1f, host.Objects["Hero"].transform.position.z, 3);
        host.DestroyAll();
    }

    [Fact]
    public void VerticalAxisDrivesSpeedAndCameraFollowsAtOffsetBehind()
    {
        var host = LoadScene(true);
        var anim = Component<IAnimationComponent>(host, "Hero");
        // With the player present, the scene's own input drives Speed; no parameter is set here.
        host.Tick(6);
        Assert.True(anim.IsAnimationClipPlay("run"));
        Vector3 hero = host.Objects["Hero"].transform.position;
        Assert.True(hero.z > 0);
        Vector3 cam = Camera.main.transform.position;
        Assert.Equal(0f, cam.x, 3);
        Assert.Equal(2f, cam.y, 3);
        // The camera keeps x = 0 and y = 2 and trails the hero by 5 units along z.
        Assert.Equal(hero.z - 5f, cam.z, 3);
        host.DestroyAll();
    }

    [Fact]
    public void TriggerFiresOnceAndNonCoercibleStateWaitsForItsPlayCount()
    {
        var host = LoadScene(false);
        var rpg = Component<IRPGAnimatorComponent>(host, "Hero");
        var begun = new List<string>();
        rpg.AddStateAnimationPlayBeginCallBack(begun.Add);
        // The trigger is consumed by the one transition it fires; jump begins once and no other
        // state follows until it ends.
        rpg.SetTriggerParam("Jump");
        host.Tick(1);
        Assert.Equal(new[] { "jump" }, begun);
        // While jump is playing, a change requested by name is refused.
        Assert.False(rpg.ChangeStateByName("Run"));
        host.Tick(3);
        Assert.Equal(new[] { "jump" }, begun);
        host.Tick(4);
        // Jump lasts longer than four ticks but no more than eight; then the machine returns to
        // idle by itself.
        Assert.Equal(new[] { "jump", "idle" }, begun);
        Assert.True(rpg.ChangeStateByName("Run"));
        // From idle, changes by name are accepted, and two requests in a row both begin in request
        // order.
        Assert.True(rpg.ChangeStateByName("Idle"));
        host.Tick(3);
        Assert.Equal(new[] { "jump", "idle", "run", "idle" }, begun);
        host.DestroyAll();
    }

    [Fact]
    public void ForcedTransitionCutsNonCoercibleStateAndExitTimeDelaysOthers()
    {
        var host = LoadScene(false, scene =>
        {
            JObject anim = Animator(scene);
            // This sets the exit time on the second state's action.
            anim["AnimatorStateData"]["StateInfo"][1]["StateAction"]["ExitTime"] = 0.25;
            var jump = (JArray)anim["RpgStateTransitionData"]["StateTransitionsProperty"][2]["StateTransitionsData"];
            // The new transition is inserted first in the third state's list and is forced, so it
            // can leave that state before it has finished.
            jump.Insert(0, JObject.Parse("{'NextStateName':'Run','NextStateForce':true,'ExcessiveTime':0,'NextStateTransitionCondition':" +
                "[{'ConditionParamType':'Float','ConditionType':2,'CompareValue':'0.5','ParamName':'Speed'}]}"));
        });
        var rpg = Component<IRPGAnimatorComponent>(host, "Hero");
        var begun = new List<string>();
        rpg.AddStateAnimationPlayBeginCallBack(begun.Add);
        rpg.SetTriggerParam("Jump");
        host.Tick(1);
        rpg.SetFloatParam("Speed", 1);
        host.Tick(1);
        // The forced transition cuts jump one tick after Speed is raised.
        Assert.Equal(new[] { "jump", "run" }, begun);

        rpg.SetFloatParam("Speed", 0);
        host.Tick(2);
        // Lowering Speed does not end the state within two ticks because of the exit time set
        // above.
        Assert.Equal(new[] { "jump", "run" }, begun);
        host.Tick(1);
        // Idle begins on the third tick after Speed drops.
        Assert.Equal(new[] { "jump", "run", "idle" }, begun);
        host.DestroyAll();
    }
}
