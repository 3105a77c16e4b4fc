/*
 * Runs blueprints from the example scene and from node graphs built in code, and compares what
 * they print to the host console, line by line, with expected lists. Run starts the module, loads
 * a scene into a fresh SceneHost, ticks it, and returns the lines a Console caught only for that
 * span. Output after that is caught by a second Console opened in the test. Node, Print and Id
 * build anonymous node objects, and WithBlueprint puts them in the robot's blueprint info as the
 * only blueprint, ctl, which is also the default. Component reads the blueprint component from the
 * host's second wrapper.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PelmeLix;
using ResBluePrint;
using Xunit;

public class BlueprintTests
{
    /// <summary>
    /// Console output of the default blueprint bp1 in order, ending with bp2 starting. All of it
    /// prints during load, with no frame ticked.
    /// </summary>
    private static readonly string[] Bp1Lines =
    {
        "message received: 10", "variable changed, score = 10", "sequence: score set to 10",
        "1", "odd", "2", "even", "3", "odd", "for loop done", "math: score + 32 =", "42",
        "list: item 1, count", "pear", "2", "warn:nothing to print", "bp2: started",
    };

    private static string ExampleScene => File.ReadAllText(Path.Combine(FindRoot(), "example", "scenes", "blueprint.json"));

    /// <summary>
    /// Walks up from the working directory to the folder holding PelmeLix.sln. If no such folder
    /// exists, GetDirectoryName returns null at the root and the next Path.Combine throws
    /// ArgumentNullException.
    /// </summary>
    internal static string FindRoot()
    {
        string dir = Directory.GetCurrentDirectory();
        while (!File.Exists(Path.Combine(dir, "PelmeLix.sln"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }

    /// <summary>The host console: print and warning messages of the blueprints, in order.</summary>
    private sealed class Console : System.IDisposable
    {
        public readonly List<string> Lines = new List<string>();
        public Console()
        {
            // The same method groups subscribe and unsubscribe. Delegates with the same method and
            // target compare equal, so Dispose removes these listeners.
            MessageHelper.MessageHelper.AddListener<string>("Debug_Print2Console", Print);
            MessageHelper.MessageHelper.AddListener<string>("Debug_PrintWarning2Console", Warn);
        }
        private void Print(string s) => Lines.Add(s);
        /// <summary>
        /// The warn: prefix lets warnings share one list with prints and still be told apart.
        /// </summary>
        private void Warn(string s) => Lines.Add("warn:" + s);
        public void Dispose()
        {
            MessageHelper.MessageHelper.RemoveListener<string>("Debug_Print2Console", Print);
            MessageHelper.MessageHelper.RemoveListener<string>("Debug_PrintWarning2Console", Warn);
        }
    }

    private static IResBluePrintComponent Component(SceneHost h)
    {
        // The cast needs the host's second wrapper to be the blueprint wrapper; any other type
        // there throws InvalidCastException.
        return ((AgentComponent_ComponentACBase<IResBluePrintComponent, ResBluePrintComponentProperty>)h.Wrappers[1]).Component;
    }

    private static List<string> Run(string scene, int frames, out SceneHost host)
    {
        SceneHost.StartModule();
        // The using var disposes the console when Run returns, so lines from DestroyAll or from
        // later ticks are not in the returned list.
        using var console = new Console();
        host = new SceneHost();
        host.Load(scene);
        host.Tick(frames);
        return console.Lines;
    }

    [Fact]
    public void DefaultBlueprintRunsTheGraphOnInit()
    {
        var lines = Run(ExampleScene, 6, out var h);
        h.DestroyAll();
        // Six frames add two bp2 ticks and its stop to the load output.
        Assert.Equal(Bp1Lines.Concat(new[] { "bp2: tick", "bp2: tick", "bp2: stopped" }), lines);
    }

    [Fact]
    public void SecondBlueprintPlaysAndStopsById()
    {
        Run(ExampleScene, 4, out var h);
        using var console = new Console();
        Component(h).Play("bp2");
        h.Tick(1);
        Component(h).Stop("bp2");
        h.Tick(2);
        // The stopped bp2 prints nothing in the two frames; the broadcast only brings the message
        // receiver's line.
        MessageHelper.MessageHelper.BroadcastMsg("bp.ping");
        // a removed blueprint stops too
        Component(h).Play("bp2");
        h.Tick(1);
        // Removing a playing blueprint stops it, with the same stop line that Stop gives.
        Component(h).RemoveBpManager("bp2");
        h.Tick(2);
        h.DestroyAll();
        Assert.Equal(new[] { "bp2: started", "bp2: tick", "bp2: stopped", "bp.ping reached the message receiver",
            "bp2: started", "bp2: tick", "bp2: stopped" }, console.Lines);
    }

    [Fact]
    public void LibraryNodesGiveTheirValues()
    {
        // Zero frames: every value is printed during load.
        var lines = Run(File.ReadAllText(Path.Combine(FindRoot(), "example", "scenes", "blueprint_nodes.json")), 0, out var h);
        h.DestroyAll();
        // strcat, strlen, distance, vector add, object by guid -> name, self -> agent guid, hash table add -> count
        Assert.Equal(new[] { "Robot", "9", "5", "(2.00, 3.00, 4.00)", "Robot", "robot-1", "2" }, lines);
    }

    private sealed class Editor : INodeManager
    {
        /// <summary>
        /// A bare node manager that only links back to its BPManager. bp1 gets one before its saved
        /// info is read.
        /// </summary>
        public BPManager BpManager { get; set; }
    }

    [Fact]
    public void SavedBlueprintLoadsAndPrintsTheSame()
    {
        JObject scene = JObject.Parse(ExampleScene);
        JObject info = (JObject)scene.SelectToken("objects[0].components[1].properties.bpInfo");
        // With no default blueprint nothing runs on load, and bp1 is built only by
        // CreateBpManager.
        info["defaultBlueManager"] = "";
        Run(scene.ToString(), 0, out var h);
        BPManager bp1 = Component(h).CreateBpManager("bp1");
        bp1.NodeMng = new Editor { BpManager = bp1 };
        string saved = h.GetProperty("Robot", "AgentComponent_ResBluePrintComponent", "bpInfo");
        h.DestroyAll();

        JObject savedInfo = JObject.Parse(saved);
        // The saved content differs from the original text, yet loading it as the default must
        // print exactly Bp1Lines.
        Assert.NotEqual(info.SelectToken("bpManagerRefenceId[0].Content").ToString(), savedInfo.SelectToken("bpManagerRefenceId[0].Content").ToString());
        savedInfo["defaultBlueManager"] = "bp1";
        scene.SelectToken("objects[0].components[1].properties")["bpInfo"] = savedInfo;
        var lines = Run(scene.ToString(), 0, out h);
        h.DestroyAll();
        Assert.Equal(Bp1Lines, lines);
    }

    private static object Node(string id, int type, string method = null, object[] ins = null, object[] outs = null, string next = null, object value = null)
    {
        // Builds one node in the shape of the saved graph JSON. Missing arguments become null
        // fields, and every node made here has context 0.
        return new { nodeID = id, type, mehtodID = method, inputParams = ins, outputParams = outs, nextNodeID = next, value, context = 0 };
    }

    /// <summary>
    /// An action node calling print with the text and two flags, with one null output slot.
    /// </summary>
    private static object Print(string id, string text) => Node(id, 2, "print", new object[] { text, true, true }, new object[] { null });

    /// <summary>
    /// Pads n to twelve digits, so Id(42) is c0000000-0000-0000-0000-000000000042 and ids differ
    /// only in the last group.
    /// </summary>
    private static string Id(int n) => "c0000000-0000-0000-0000-" + n.ToString("D12");

    [Fact]
    public void ControlNodesTakeTheirBranches()
    {
        // Node Id(2) fans out to six branches, whose lines come in that order. Id(10) and Id(20)
        // test 2 and 5 against cases 1 and 2: 2 matches the second case and takes output 2 (switch
        // 2), while 5 matches none and takes output 0 (switch default). In the last branch Id(61)
        // stores Id(62), that is Id(70) plus 1, back into Id(70). The variable therefore counts
        // turns from 0, and the final print shows 50.
        var nodes = new List<object>
        {
            Node(Id(1), 1, "onstart", new object[] { null }, next: Id(2)),
            Node(Id(2), 17, outs: new object[] { Id(10), Id(20), Id(30), Id(40), Id(50), Id(60) }),
            Node(Id(10), 8, ins: new object[] { 2, 1, 2 }, outs: new object[] { Id(11), Id(12), Id(13) }),
            Node(Id(20), 8, ins: new object[] { 5, 1, 2 }, outs: new object[] { Id(11), Id(12), Id(13) }),
            Print(Id(11), "switch default"), Print(Id(12), "switch 1"), Print(Id(13), "switch 2"),
            Node(Id(30), 4, ins: new object[] { false }, outs: new object[] { Id(31), Id(32) }),
            Print(Id(31), "if true"), Print(Id(32), "if false"),
            Node(Id(40), 6, ins: new object[] { 0 }, outs: new object[] { Id(41), Id(42) }),
            Print(Id(41), "for body"), Print(Id(42), "for with 0 done"),
            Node(Id(50), 5, ins: new object[] { false }, outs: new object[] { Id(51), Id(52) }),
            Print(Id(51), "while body"), Print(Id(52), "while false done"),
            Node(Id(60), 5, ins: new object[] { true }, outs: new object[] { Id(61), Id(63) }),
            Node(Id(61), 9, ins: new object[] { Id(62), Id(70) }, outs: new object[] { null }),
            Node(Id(62), 18, "intaddint", new object[] { Id(70), 1 }, new object[] { null }),
            Node(Id(63), 2, "printanything", new object[] { Id(70), true, true }, new object[] { null }),
            Node(Id(70), 7, value: 0),
        };
        var lines = Run(WithBlueprint(nodes).ToString(), 0, out var h);
        h.DestroyAll();
        // switch picks its case, or output 0 when none matches; if false; for 0 and while false run only "done";
        // while true stops after 50 turns.
        Assert.Equal(new[] { "switch 2", "switch default", "if false", "for with 0 done", "while false done", "50" }, lines);
    }

    /// <summary>The example scene with the robot's default blueprint replaced by these nodes.</summary>
    private static JObject WithBlueprint(List<object> nodes)
    {
        JObject scene = JObject.Parse(ExampleScene);
        // Content holds the node list as a JSON string inside the scene, not as a nested array.
        scene.SelectToken("objects[0].components[1].properties")["bpInfo"] = JObject.FromObject(new
        {
            defaultBlueManager = "ctl",
            bpManagerRefenceId = new[] { new { id = "ctl", Content = JsonConvert.SerializeObject(nodes) } },
        });
        return scene;
    }

    [Fact]
    public void KeyAndMouseEntriesFireOncePerPress()
    {
        JObject scene = WithBlueprint(new List<object>
        {
            Node(Id(1), 1, "onkeydown", new object[] { null, "Space" }, next: Id(2)), Print(Id(2), "space"),
            Node(Id(3), 1, "onkeydown", new object[] { null, "K" }, next: Id(4)), Print(Id(4), "k"),
            Node(Id(5), 1, "onmousedown", new object[] { null }, next: Id(6)), Print(Id(6), "mouse"),
        });
        // Space goes down at frame 1, K at 2 and Mouse0 at 3, and all are released at 4. Each is
        // held over several frames, yet each entry prints once; Mouse0 is the key the mouse entry
        // reacts to.
        scene["events"] = JArray.Parse(@"[{""frame"":1,""input"":{""keys"":{""Space"":true}}},{""frame"":2,""input"":{""keys"":{""K"":true}}},
            {""frame"":3,""input"":{""keys"":{""Mouse0"":true}}},{""frame"":4,""input"":{""keys"":{""Space"":false,""K"":false,""Mouse0"":false}}}]");
        var lines = Run(scene.ToString(), 5, out var h);
        h.DestroyAll();
        Assert.Equal(new[] { "space", "k", "mouse" }, lines);
    }

    [Fact]
    public void HashTableAndChildLookupNodesOnGoodInput()
    {
        const string add = "c1a0704e-cb6c-444c-af3a-859f07c2e5d9", get = "cb7807b9-cbab-4618-bc69-af348944c27e", child = "2942A66E-DB36-4DDC-BBA4-9BE97CAD4147";
        object PrintOf(int id, int data, int next) => Node(Id(id), 2, "printanything", new object[] { Id(data), true, true }, new object[] { null }, Id(next));
        // Id(99) is a variable that starts as {a:1} and goes through Id(2) before two adds store
        // tin 4 and cup 7. The gets then print 4 and 7, and Id(70) prints 2. From the robot, the
        // child lookup finds nothing for nope, so it prints null and logs. It finds the Lamp
        // through lamp-1, the agent guid, not through the node guid lamp-node.
        JObject scene = WithBlueprint(new List<object>
        {
            Node(Id(1), 1, "onstart", new object[] { null }, next: Id(2)),
            Node(Id(2), 2, "ad75e566-273d-4c85-82a9-908bdf2d9369", new object[] { Id(99) }, new object[] { null }, Id(3)),
            Node(Id(3), 2, add, new object[] { Id(99), "tin", 4 }, new object[] { null }, Id(4)),
            Node(Id(4), 2, add, new object[] { Id(99), "cup", 7 }, new object[] { null }, Id(5)),
            PrintOf(5, 50, 6), Node(Id(50), 14, get, new object[] { Id(99), "tin" }, new object[] { null }),
            PrintOf(6, 60, 7), Node(Id(60), 14, get, new object[] { Id(99), "cup" }, new object[] { null }),
            PrintOf(7, 70, 8), Node(Id(70), 14, "745e2728-643f-4b7b-acc5-67f7295ca49b", new object[] { Id(99) }, new object[] { null }),
            PrintOf(8, 80, 9), Node(Id(80), 14, child, new object[] { Id(81), "nope" }, new object[] { null }),
            Node(Id(9), 2, "printanything", new object[] { Id(90), true, true }, new object[] { null }),
            Node(Id(90), 14, "getgameobjectname", new object[] { Id(91) }, new object[] { null }),
            Node(Id(91), 14, child, new object[] { Id(81), "lamp-1" }, new object[] { null }),
            Node(Id(81), 14, "getSelfGameObject", new object[0], new object[] { null }),
            Node(Id(99), 7, value: new { a = 1 }),
        });
        ((JArray)scene["objects"]).Add(JObject.Parse(@"{""name"":""Lamp"",""parent"":""Robot"",""guid"":""lamp-node"",""components"":[
            {""type"":""AgentComponent_ResAgentObj"",""properties"":{""resAgentObjPropertyData"":{""Guid"":""lamp-1""}}}]}"));
        var logs = new List<string>();
        // OnLog is cleared in finally, so a failed assert leaves no hook behind; the log check
        // runs after that.
        UnityEngine.Debug.OnLog = (t, m) => logs.Add(m);
        try
        {
            var lines = Run(scene.ToString(), 0, out var h);
            h.DestroyAll();
            Assert.Equal(new[] { "4", "7", "2", null, "Lamp" }, lines);
        }
        finally { UnityEngine.Debug.OnLog = null; }
        Assert.Contains(logs, m => m.Contains("找不到子对象"));
    }

    [Fact]
    public void ImproperInputsWarnAndUnsetVariablesRead()
    {
        object Start() => Node(Id(1), 1, "onstart", new object[] { null }, next: Id(2));
        // A next of 0 means the print has no following node.
        object PrintOf(int id, int data, int next = 0) => Node(Id(id), 2, "printanything", new object[] { Id(data), true, true }, new object[] { null }, next == 0 ? null : Id(next));
        object After() => Print(Id(9), "after");
        var graphs = new[]
        {
            // an int for the string of an action warns; an int for a float widens
            new List<object> { Start(), Node(Id(2), 2, "print", new object[] { 5, true, true }, new object[] { null }, Id(3)), PrintOf(3, 4),
                Node(Id(4), 14, "floataddfloat", new object[] { 1, 2.5 }, new object[] { null }) },
            // a string for the int of a data control node warns
            new List<object> { Start(), PrintOf(2, 3, 9), Node(Id(3), 14, "intaddint", new object[] { "a", 1 }, new object[] { null }), After() },
            // a setter of a variable with no value
            new List<object> { Start(), PrintOf(2, 3, 9), Node(Id(3), 9, ins: new object[] { null, Id(4) }, outs: new object[] { null }), Node(Id(4), 7), After() },
            // a gainer of a server variable, which a client without a server part does not load
            new List<object> { Start(), PrintOf(2, 3, 9), Node(Id(3), 10, ins: new object[] { Id(4) }, outs: new object[] { null }),
                new { nodeID = Id(4), type = 7, value = 3, context = 1 }, After() },
        };
        var lines = new List<string>();
        foreach (var nodes in graphs)
        {
            // Each graph runs in its own host, and their lines are joined in order.
            lines.AddRange(Run(WithBlueprint(nodes).ToString(), 0, out var h));
            h.DestroyAll();
        }
        // Graph 1: int 5 for print's string gives two warnings and skips the action; then 1 + 2.5
        // prints 3.5. Graph 2: a for intaddint gives two warnings and a null result, and the chain
        // still reaches after. Graphs 3 and 4 print null, then after.
        Assert.Equal(new[]
        {
            "warn:Improper parameter(action node).", "warn:Action node can not to process.", "3.5",
            "warn:Improper parameter(action node).", "warn:DataControl node can not to process.", null, "after",
            null, "after", null, "after",
        }, lines);
    }

    public sealed class WaitTemplate : IBluePrintCom, IBluePrintAsyn
    {
        public CustomFinished FinishedDelegate { get; set; }

        /// <summary>
        /// Found under the id test-wait. Wait finishes at once by handing its text to
        /// FinishedDelegate as the node's output list.
        /// </summary>
        [BluePrint("Wait", "test-wait")]
        public void Wait(string text) => FinishedDelegate(new List<object> { text });
    }

    [Fact]
    public void AsyncActionGoesOnWhenItFinishes()
    {
        SceneHost.StartModule();
        var wait = typeof(WaitTemplate).GetMethod("Wait");
        var attribute = System.Reflection.CustomAttributeExtensions.GetCustomAttribute<BluePrintAttribute>(wait);
        // The cached MethodInfo is set and the type is added to TemplateDic by hand after
        // StartModule, so the node with method test-wait can find its template.
        attribute.MethodInfoCache = wait;
        BluePrintManagerPool.Instance.TemplateDic[attribute] = typeof(WaitTemplate);
        JObject scene = WithBlueprint(new List<object>
        {
            Node(Id(1), 1, "onupdate", new object[] { null }, next: Id(2)),
            Node(Id(2), 3, "test-wait", new object[] { "done" }, new object[] { null }, Id(3)),
            Node(Id(3), 2, "printanything", new object[] { Id(2), true, true }, new object[] { null }),
        });
        // One frame runs onupdate once. The async node finishes at once, so the next node prints
        // its output, done.
        var lines = Run(scene.ToString(), 1, out var h);
        h.DestroyAll();
        Assert.Equal(new[] { "done" }, lines);
    }

    private sealed class Saved
    {
        public long Big;
        public HashList Table;
    }

    [Fact]
    public void JsonToolReadsBackLongsAndHashLists()
    {
        var table = new HashList { { "tin", 4 } };
        table["cup"] = 7;
        table[5] = new UnityEngine.Vector3(1, 2, 3);
        // 5,000,000,000 is above int.MaxValue (2,147,483,647), so it must come back as a long. The
        // table must keep its key order and key types: tin, cup, int 5, with values 4, 7 and a
        // Vector3.
        Saved back = BPJsonTool.FromJson<Saved>(BPJsonTool.ToJson(new Saved { Big = 5000000000, Table = table }));
        Assert.Equal(5000000000, back.Big);
        Assert.Equal(new object[] { "tin", "cup", 5 }, back.Table.Keys.Cast<object>());
        Assert.Equal(new object[] { 4, 7, new UnityEngine.Vector3(1, 2, 3) }, back.Table.Keys.Cast<object>().Select(k => back.Table[k]));
    }

    [Fact]
    public void AgentNodesSkipObjectsWithoutAgentOrBlueprintAndRandomReachesMax()
    {
        object Go(int id, string guid) => Node(Id(id), 14, "getgameobjectbyguid", new object[] { guid }, new object[] { null });
        // Branch one plays bp2 on Rock, which has no agent. Branch two stops bp2 on Lamp, which
        // has an agent but no blueprint. Both just go on to their prints. Branch three plays on
        // Rock and on the robot itself, and only the robot prints bp2: started.
        JObject scene = WithBlueprint(new List<object>
        {
            Node(Id(1), 1, "onstart", new object[] { null }, next: Id(2)),
            Node(Id(2), 17, outs: new object[] { Id(10), Id(20), Id(30), Id(40) }),
            Node(Id(10), 2, "playtagetblueprint", new object[] { Id(90), "bp2" }, new object[] { null }, Id(11)), Print(Id(11), "played on rock"),
            Node(Id(20), 2, "stoptagetblueprint", new object[] { Id(91), "bp2" }, new object[] { null }, Id(21)), Print(Id(21), "stopped on lamp"),
            Node(Id(30), 2, "PlayTwoObjectBluePrint", new object[] { Id(90), "bp2", Id(92), "bp2" }, new object[] { null }, Id(31)), Print(Id(31), "played two"),
            Node(Id(40), 2, "SetSceneNodeParent", new object[] { Id(91), Id(90) }, new object[] { null }, Id(41)), Print(Id(41), "lamp under rock"),
            Go(90, "rock-node"), Go(91, "lamp-node"), Node(Id(92), 14, "getSelfGameObject", new object[0], new object[] { null }),
        });
        // Copies bp2 from the example scene, so the robot has a second blueprint next to ctl.
        var bp2 = JObject.Parse(ExampleScene).SelectToken("objects[0].components[1].properties.bpInfo.bpManagerRefenceId[1]");
        ((JArray)scene.SelectToken("objects[0].components[1].properties.bpInfo.bpManagerRefenceId")).Add(bp2);
        ((JArray)scene["objects"]).Add(JObject.Parse(@"{""name"":""Rock"",""guid"":""rock-node""}"));
        ((JArray)scene["objects"]).Add(JObject.Parse(@"{""name"":""Lamp"",""parent"":""Robot"",""guid"":""lamp-node"",""components"":[
            {""type"":""AgentComponent_ResAgentObj"",""properties"":{""resAgentObjPropertyData"":{""Guid"":""lamp-1""}}}]}"));
        var lines = Run(scene.ToString(), 0, out var h);
        Assert.Equal(h.Objects["Rock"].transform, h.Objects["Lamp"].transform.parent);
        h.DestroyAll();
        Assert.Equal(new[] { "played on rock", "stopped on lamp", "bp2: started", "played two", "lamp under rock" }, lines);
        // CreateRandom(0, 1) must give 1 at least once in 64 calls, so the max can be returned. If
        // 0 and 1 were equally likely, 64 zeros would have odds of 1 in 2^64.
        Assert.Contains(1, Enumerable.Range(0, 64).Select(_ => new BPMath().CreateRandom(0, 1)));
    }

    [Fact]
    public void EntryNodesListenOnceAfterPauseAndPlayAndSkipAnEmptyKey()
    {
        // The first onkeydown has no key and must never fire. Id(7) takes go and halt, whose lines
        // are open and closed.
        JObject scene = WithBlueprint(new List<object>
        {
            Node(Id(1), 1, "onkeydown", new object[] { null }, next: Id(2)), Print(Id(2), "empty key"),
            Node(Id(3), 1, "onkeydown", new object[] { null, "Space" }, next: Id(4)), Print(Id(4), "space"),
            Node(Id(5), 16, "onmessagereceiverpro", new object[] { null, "ping" }, next: Id(6)), Print(Id(6), "ping"),
            Node(Id(7), 15, "onupdate", new object[] { "go", "halt", "ctl_GameObject", true }, new object[] { Id(8), Id(10), Id(9), Id(10) }),
            Print(Id(8), "open"), Print(Id(9), "closed"), Node(Id(10), 7, value: 0),
        });
        scene["events"] = JArray.Parse(@"[{""frame"":1,""input"":{""keys"":{""Space"":true}}}]");
        var lines = Run(scene.ToString(), 1, out var h);
        // Gets ctl through CreateBpManager, pauses it and plays it again. Each broadcast must
        // still give exactly one line, so Play adds no second listeners.
        BPManager bp = Component(h).CreateBpManager("ctl");
        using (var console = new Console())
        {
            bp.Pause();
            bp.Play();
            foreach (string msg in new[] { "ping", "go", "halt" }) MessageHelper.MessageHelper.BroadcastMsg(msg, "x");
            lines.AddRange(console.Lines);
        }
        h.DestroyAll();
        // space was printed during Run, and the entry with no key never printed.
        Assert.Equal(new[] { "space", "ping", "open", "closed" }, lines);
    }
}
