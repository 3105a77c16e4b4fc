/*
 * Tests of the agent planner: each test loads a scene into a SceneHost, ticks it, and checks which
 * actions the planner starts, what blueprints print and what trait values result. Scenes are
 * either read from the example scenes folder, optionally edited by a regex, or built inline around
 * a single agent object named W. The inline domain and action definitions are JSON strings nested
 * inside component properties, assembled by the Action, Pre and Effect helpers from numeric codes.
 * Every test calls SceneHost.StartModule before building a host and ends by calling DestroyAll on
 * the hosts it made.
 */
using System.Collections.Generic;
using Example;
using PelmeLix;
using SRAIPlanner;
using UnityEngine;
using Xunit;

public class AITests
{
    // One agent: domain "Self" (traits Energy{Energy,Hours,Rate,Note}, Position{Position}); actions and terminal actions as given.
    private static string Scene(string actions, string terminal = "", int energy = 3)
    {
        // Type 1 carries the int values, 2 the float 1.5 and 4 a vector string; Note, of Type 0,
        // has no Value.
        string domain = @"{""Version"":""0.2"",""ListTrait"":[{""Name"":""Self"",""TraitData"":[
            {""Name"":""Energy"",""ListTraitProperty"":[{""Name"":""Energy"",""Type"":1,""Value"":" + energy + @"},{""Name"":""Hours"",""Type"":1,""Value"":0},{""Name"":""Rate"",""Type"":2,""Value"":1.5},{""Name"":""Note"",""Type"":0}]},
            {""Name"":""Position"",""ListTraitProperty"":[{""Name"":""Position"",""Type"":4,""Value"":""[0,0,0]""}]}]}]}";
        string action = @"{""Version"":""0.2"",""ListSRActionData"":[" + actions + @"],""ListSRTerminalActionData"":[" + terminal + @"],""ListScanActionPer"":[]}";
        // JsonConvert.ToString quotes and escapes the domain and action JSON, because PlannerInfo
        // and PlannerActionInfo hold that JSON as string values, not nested objects.
        return @"{""objects"":[{""name"":""W"",""guid"":""w-node"",""components"":[
            {""type"":""AgentComponent_ResAgentObj"",""properties"":{""resAgentObjPropertyData"":{""Guid"":""w-1""}}},
            {""type"":""AgentComponent_SRAIPlannerDomainComponent"",""properties"":{""PlannerInfo"":" + Newtonsoft.Json.JsonConvert.ToString(domain) + @"}},
            {""type"":""AgentComponent_SRAIPlannerActionComponent"",""properties"":{""PlannerActionInfo"":" + Newtonsoft.Json.JsonConvert.ToString(action) + @"}}]}]}";
    }

    /// <summary>
    /// Binds the alias self to the Energy and Position traits that every Pre and Effect fragment
    /// names. Fragments are spliced in raw, so an empty string gives no preconditions or effects,
    /// and a value given to Pre or Effect must carry its own JSON quotes, as "Hours" and "tired"
    /// do.
    /// </summary>
    private static string Action(string name, int priority, string pre, string effects = "") =>
        @"{""ActionName"":""" + name + @""",""Priority"":" + priority + @",""ListActionParameters"":[{""Name"":""self"",""TraitName"":[""Energy"",""Position""]}],
          ""ListPreConditions"":[" + pre + @"],""ListEffects"":[" + effects + "]}";

    // ValueType 5 (PropertyList) compares with the property named by value in the same trait.
    private static string Pre(string prop, int cmp, int type, string value) =>
        @"{""ValueA"":{""TraitAlias"":""self"",""TraitName"":""Energy"",""PropertyName"":""" + prop + @"""},""CmpType"":" + cmp + "," + (type == 5
            ? @"""ValueB"":{""TraitAlias"":""self"",""TraitName"":""Energy"",""PropertyName"":" + value + @"},""ConditionValue"":{""ValueType"":5}}"
            : @"""ConditionValue"":{""ValueType"":" + type + @",""Value"":" + value + "}}");

    /// <summary>
    /// CPTType picks the operation (0 adds, 1 subtracts, 2 assigns); PType is 1 with int values, 2
    /// with floats and 3 with Jot's string.
    /// </summary>
    private static string Effect(string prop, int cpt, int type, string value) =>
        @"{""TraitAliasName"":""self"",""TraitName"":""Energy"",""PropertyName"":""" + prop + @""",""CPTType"":" + cpt + @",""PType"":" + type + @",""Value"":" + value + "}";

    /// <summary>
    /// With Energy 3, Work (priority 2, needs Energy &gt; 0) wins whenever it is ready and Rest
    /// (priority 1, needs Energy &lt; 2, adds 3) fills the gap: three Work starts leave Energy 0
    /// and Hours 3, Rest lifts Energy to 3, and two more Work starts leave Energy 1 and Hours 5.
    /// </summary>
    private static readonly string WorkRest = Action("Rest", 1, Pre("Energy", 3, 1, "2"), Effect("Energy", 0, 1, "3")) + "," +
        Action("Work", 2, Pre("Energy", 2, 1, "0"), Effect("Energy", 1, 1, "1") + "," + Effect("Hours", 0, 1, "1"));
    /// <summary>
    /// Needs Hours &gt; 4, so in the trace above it becomes ready once Hours reaches 5.
    /// </summary>
    private static readonly string Stop = Action("Stop", 0, Pre("Hours", 2, 1, "4"));

    /// <summary>Ticks the scene; each action that starts is recorded with the Energy it left, then finished by the ActionFinish node.</summary>
    private static List<string> Run(SceneHost h, int frames)
    {
        // Entries are the action name followed by Energy after its start effects; WorkRest with
        // Energy 3 starts as Work2, Work1, Work0, Rest3.
        var seq = new List<string>();
        var domain = SRServiceResAgentMgr.Ins.GetAgent(h.Objects["W"]).GetComponent<ISRAIPlannerDomainComponent>();
        for (int i = 0; i < frames; i++)
        {
            h.Tick(1);
            ISROperationalAction act = domain.GetCurOperationalAction();
            // Once a Stop entry is last, nothing more is added, so later frames do not pad the
            // list; the Count check keeps seq[^1] off an empty list.
            if (act != null && act.Status() == OperationalActionStatus.InProgress && (seq.Count == 0 || !seq[^1].StartsWith("Stop")))
            {
                seq.Add(act.Name + domain.GetTraitProperty("Self", "Energy", "Energy"));
                // Finishing each started action lets the planner choose the next one on a later
                // tick; Stop is left running because it ends the behaviour.
                if (act.Name != "Stop") new SROperationalActionBP().ActionFinish(h.Objects["W"], act.Name);
            }
        }
        return seq;
    }

    /// <summary>Runs an example scene (each match of the pattern replaced); its action blueprints print their names, which are returned in order.</summary>
    private static List<string> Printed(string scene, int frames, out SceneHost h, string pattern = "^$", string replacement = "")
    {
        SceneHost.StartModule();
        var printed = new List<string>();
        System.Action<string> print = printed.Add;
        MessageHelper.MessageHelper.AddListener("Debug_Print2Console", print);
        h = new SceneHost();
        // The default pattern ^$ matches nothing in a scene file with content, so the scene loads
        // as written unless a test passes its own pattern.
        h.Load(System.Text.RegularExpressions.Regex.Replace(System.IO.File.ReadAllText(System.IO.Path.Combine(BlueprintTests.FindRoot(), "example", "scenes", scene)), pattern, replacement));
        h.Tick(frames);
        // Removed after ticking so later tests using the static MessageHelper do not keep adding
        // to this list.
        MessageHelper.MessageHelper.RemoveListener("Debug_Print2Console", print);
        return printed;
    }

    [Fact]
    public void PlanRunsHighestPriorityReadyActionAndEndsOnTermination()
    {
        // Each action plays the blueprint of its name, which prints the name and calls ActionFinish.
        var printed = Printed("ai_plan.json", 30, out var h);
        var agent = SRServiceResAgentMgr.Ins.GetAgent(h.Objects["Worker"]);
        Assert.Equal(new[] { "Work", "Work", "Work", "Rest", "Work", "Work", "Stop" }, printed.GetRange(0, 7));
        // Exactly seven prints: nothing more runs after Stop within the 30 frames.
        Assert.Equal(7, printed.Count);
        Assert.Equal(1, agent.GetComponent<ISRAIPlannerDomainComponent>().GetTraitProperty("Self", "Energy", "Energy"));
        // Both components must report the very same current action object, not merely equal ones.
        Assert.Same(agent.GetComponent<ISRAIPlannerDomainComponent>().GetCurOperationalAction(),
            agent.GetComponent<ISRAIPlannerActionComponent>().GetCurOperationalAction());
        h.DestroyAll();
    }

    [Fact]
    public void ConditionOnOtherAgentsHoldsWhileOneIsInView()
    {
        // Greet (priority 2) needs an agent in view with Visitor.Friendly == 1; Visitor steps into view on frame 6, out on 14.
        var printed = Printed("ai_scan.json", 20, out var h);
        h.DestroyAll();
        Assert.Equal(new[] { "Idle", "Idle", "Idle", "Greet", "Greet", "Greet", "Greet", "Idle", "Idle", "Idle" }, printed);
    }

    /// <summary>
    /// Either change keeps Greet's condition from holding: the first pattern deletes each whole
    /// line naming ViewRangeComponent (. stops at the newline), and the second turns the condition
    /// into a Vector3 compared with an int property.
    /// </summary>
    [Theory]
    [InlineData(".*ViewRangeComponent.*\n", "")]  // a scan action on an agent with no view range
    [InlineData("\"ValueType\": 1, \"Value\": 1", "\"ValueType\": 4, \"Value\": \"[1,0,0]\"")]  // a Vector3 condition on the visitor's int property
    public void ScanThatCannotSeeOrCompareLeavesOnlyTheOwnActions(string pattern, string replacement)
    {
        var printed = Printed("ai_scan.json", 20, out var h, pattern, replacement);
        h.DestroyAll();
        Assert.Equal(new[] { "Idle", "Idle", "Idle", "Idle", "Idle", "Idle", "Idle", "Idle", "Idle", "Idle" }, printed);
    }

    [Fact]
    public void TraitNodesReadAndWriteTheAgentsTraits()
    {
        SceneHost.StartModule();
        var h = new SceneHost();
        h.Load(Scene(""));
        var node = new SROperationalActionBP();
        node.SetTraitProperty(h.Objects["W"], "Self", "Energy", "Energy", 7);
        // Hours is an int property, so writing 2.5 is expected to leave it at 0, not truncate it
        // to 2.
        node.SetTraitProperty(h.Objects["W"], "Self", "Energy", "Hours", 2.5f);
        Assert.Equal(7, node.GetTraitProperty(h.Objects["W"], "Self", "Energy", "Energy"));
        Assert.Equal(0, node.GetTraitProperty(h.Objects["W"], "Self", "Energy", "Hours"));
        node.SetTraitProperty(h.Objects["W"], "Self", "Energy", "Note", "tired");  // a property with no default takes any value
        Assert.Equal("tired", node.GetTraitProperty(h.Objects["W"], "Self", "Energy", "Note"));
        h.DestroyAll();
    }

    [Fact]
    public void SavedPlannerDataLoadsToTheSameSequence()
    {
        SceneHost.StartModule();
        var h = new SceneHost();
        // Jot (priority 0, needs Hours > 100) never becomes ready, so it adds no entries; it gives
        // the saved action data a string effect to check at the end.
        h.Load(Scene(WorkRest + "," + Action("Jot", 0, Pre("Hours", 2, 1, "100"), Effect("Note", 2, 3, "\"tired\"")), Stop));
        var first = Run(h, 30);
        string domain = h.GetProperty("W", "AgentComponent_SRAIPlannerDomainComponent", "PlannerInfo");
        string actions = h.GetProperty("W", "AgentComponent_SRAIPlannerActionComponent", "PlannerActionInfo");
        h.DestroyAll();
        // The second host gets the same object layout Scene builds, with the read-back JSON
        // spliced in, and no second StartModule call.
        var h2 = new SceneHost();
        h2.Load(@"{""objects"":[{""name"":""W"",""guid"":""w-node"",""components"":[
            {""type"":""AgentComponent_ResAgentObj"",""properties"":{""resAgentObjPropertyData"":{""Guid"":""w-1""}}},
            {""type"":""AgentComponent_SRAIPlannerDomainComponent"",""properties"":{""PlannerInfo"":" + Newtonsoft.Json.JsonConvert.ToString(domain) + @"}},
            {""type"":""AgentComponent_SRAIPlannerActionComponent"",""properties"":{""PlannerActionInfo"":" + Newtonsoft.Json.JsonConvert.ToString(actions) + @"}}]}]}");
        Assert.Equal(first, Run(h2, 30));
        Assert.Contains("\"tired\"", h2.GetProperty("W", "AgentComponent_SRAIPlannerActionComponent", "PlannerActionInfo"));  // a string effect's value
        h2.DestroyAll();
    }

    [Theory]
    [InlineData("Stop", "100")]  // a second termination action of one name: the first is kept
    [InlineData("Rest", "")]     // a termination action named as a normal action
    public void TerminationActionEndsTheBehaviourWhenItsPreconditionHolds(string name, string second)
    {
        SceneHost.StartModule();
        var h = new SceneHost();
        h.Load(Scene(WorkRest, Action(name, 0, Pre("Hours", 2, 1, "4")) + (second == "" ? "" : "," + Action(name, 0, Pre("Hours", 2, 1, second)))));
        Run(h, 30);
        var domain = SRServiceResAgentMgr.Ins.GetAgent(h.Objects["W"]).GetComponent<ISRAIPlannerDomainComponent>();
        // Hours 5 in both cases: the fifth Work start takes Hours past 4, and the first
        // termination action of a name is the one kept, not the Hours > 100 duplicate.
        Assert.Equal(5, domain.GetTraitProperty("Self", "Energy", "Hours"));
        h.DestroyAll();
    }

    /// <summary>
    /// CmpType 0 is not equal, 1 equal, 2 greater, 3 less. With Energy 3: 3 == 3 holds, 3 == 2
    /// fails, 3 != 2 holds, 3 &gt; 3 fails, 3 &lt; 4 holds; Rate 1.5 &gt; 1.0 holds; with ValueType
    /// 5, Energy 3 &gt; Hours 0 holds while 3 &lt; 0 fails.
    /// </summary>
    [Theory]
    [InlineData("Energy", 1, 1, "3", true)]    // EQUAL
    [InlineData("Energy", 1, 1, "2", false)]
    [InlineData("Energy", 0, 1, "2", true)]    // NOEQUAL
    [InlineData("Energy", 2, 1, "3", false)]   // GREATE
    [InlineData("Energy", 3, 1, "4", true)]    // LESS
    [InlineData("Rate", 2, 2, "1.0", true)]    // float
    [InlineData("Rate", 3, 2, "1.0", false)]
    [InlineData("Energy", 2, 5, "\"Hours\"", true)]  // two properties of the agent's own domain
    [InlineData("Energy", 3, 5, "\"Hours\"", false)]
    public void ConditionComparesTraitWithValueOrProperty(string prop, int cmp, int type, string value, bool ready)
    {
        SceneHost.StartModule();
        var h = new SceneHost();
        h.Load(Scene(Action("A", 1, Pre(prop, cmp, type, value))));
        h.Tick(1);
        var domain = SRServiceResAgentMgr.Ins.GetAgent(h.Objects["W"]).GetComponent<ISRAIPlannerDomainComponent>();
        // A is the only action, so when its condition fails no action has started and ?. turns the
        // missing action into a mismatch.
        Assert.Equal(ready, domain.GetCurOperationalAction()?.Name == "A");
        h.DestroyAll();
    }

    /// <summary>
    /// From Energy 3 and Rate 1.5: adding 4 gives 7, subtracting 4 gives -1 (no clamp at zero),
    /// assigning gives 4; Rate 1.5 + 0.5 gives 2, and assigning gives 0.5.
    /// </summary>
    [Theory]
    [InlineData("Energy", 0, 1, "4", 7)]       // ADD
    [InlineData("Energy", 1, 1, "4", -1)]      // MINUS
    [InlineData("Energy", 2, 1, "4", 4)]       // EQUAL
    [InlineData("Rate", 0, 2, "0.5", 2f)]
    [InlineData("Rate", 2, 2, "0.5", 0.5f)]
    public void EffectComputesTheTraitWhenTheActionStarts(string prop, int cpt, int type, string value, object expected)
    {
        SceneHost.StartModule();
        var h = new SceneHost();
        h.Load(Scene(Action("A", 1, "", Effect(prop, cpt, type, value))));
        h.Tick(1);
        var domain = SRServiceResAgentMgr.Ins.GetAgent(h.Objects["W"]).GetComponent<ISRAIPlannerDomainComponent>();
        // expected is an object, so Equals compares with the boxed type: an int 7 would not equal
        // a float 7.
        Assert.Equal(expected, domain.GetTraitProperty("Self", "Energy", prop));
        h.DestroyAll();
    }

    [Fact]
    public void PreconditionOnAMissingPropertyWarns()
    {
        SceneHost.StartModule();
        var logs = new List<string>();
        Debug.OnLog = (t, m) => logs.Add(m);
        try
        {
            var h = new SceneHost();
            // Mood is not in the Energy trait; the warning is expected from loading alone, with no
            // tick.
            h.Load(Scene(Action("A", 1, Pre("Mood", 2, 1, "0"))));
            h.DestroyAll();
        }
        finally { Debug.OnLog = null; }
        Assert.Contains(logs, m => m.Contains("要获取类型的属性Mood不存在"));
    }
}
