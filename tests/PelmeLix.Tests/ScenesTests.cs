/*
 * Tests the scene services that a scene-data component loads into ResSceneManager. These cover
 * paths, mask-code grids, global layer names, the terrain editor camera, and movement along paths
 * and to points. Load builds a ground object carrying the scene data and a "Walker" agent at
 * (5,0,5). The scene's deltaTime of 0.1 makes the frame positions below exact. Path movement runs
 * through the move blueprint node, and arrival is signalled by a message that Walk listens for.
 */
using System.Collections.Generic;
using System.Globalization;
using Example;
using PelmeLix;
using PelmeLix.BluePrintBehavior;
using PelmeLix.GlobalComponent;
using UnityEngine;
using Xunit;

public class ScenesTests
{
    // A scene object carrying the scene data (an open square path of side 2, a closed square of side 1) and a walker.
    private const string Scene = @"{""deltaTime"":0.1,""objects"":[
      {""name"":""Ground"",""guid"":""g"",""components"":[
        {""type"":""AgentComponent_ResAgentObj"",""properties"":{""resAgentObjPropertyData"":{""Guid"":""ground""}}},
        {""type"":""AgentComponent_ResScenesComponent"",""properties"":{""SceneDatas"":{""SceneDataPath"":{""Path"":[
          {""PathID"":""open"",""Resolution"":1,""KeyPoints"":[{""Position"":[0,0,0]},{""Position"":[2,0,0]},{""Position"":[2,0,2]},{""Position"":[0,0,2]}]},
          {""PathID"":""closed"",""Close"":true,""Resolution"":1,""KeyPoints"":[{""Position"":[0,0,0]},{""Position"":[1,0,0]},{""Position"":[1,0,1]},{""Position"":[0,0,1]}]}]}}}},
        {""type"":""AgentComponent_GlobalComponent"",""properties"":{""GlobalInfo"":{""LayerProperty"":{""Layers"":[{""Index"":0,""Name"":""Default""},{""Index"":8,""Name"":""Ground""}]}}}}]},
      {""name"":""Walker"",""guid"":""w"",""position"":[5,0,5],""components"":[
        {""type"":""AgentComponent_ResAgentObj"",""properties"":{""resAgentObjPropertyData"":{""Guid"":""walker""}}}]}]}";

    private static SceneHost Load()
    {
        // Starts the module and loads Scene into a fresh host, with no ticking.
        SceneHost.StartModule();
        var host = new SceneHost();
        host.Load(Scene);
        return host;
    }

    /// <summary>Walks the walker along a path through the move blueprint node; returns the positions of each frame.</summary>
    private static List<Vector3> Walk(SceneHost host, string pathId, int count, bool byTime, float value, int frames, System.Action end, int controllerType = 0)
    {
        // Frame i of the result is the position after i+1 ticks. With deltaTime 0.1, a speed of 2
        // moves 0.2 per frame, and a duration of 1.5 s spreads a path over 15 frames.
        GameObject walker = host.Objects["Walker"];
        // The listener is registered before the move starts so an end reached in the first frame
        // is still counted.
        MessageHelper.MessageHelper.AddListener("walk.end", end);
        if (byTime) new SRBPMoveBehaior().MoveAlongThePathByTime(walker, pathId, "walk.end", false, value, count);
        else new SRBPMoveBehaior().MoveAlongThePathBySpeed(walker, pathId, "walk.end", false, value, count, controllerType);
        var positions = new List<Vector3>();
        for (int i = 0; i < frames; i++)
        {
            host.Tick(1);
            positions.Add(walker.transform.position);
        }
        // The listener is removed so later tests don't count this end callback.
        MessageHelper.MessageHelper.RemoveListener("walk.end", end);
        return positions;
    }

    private static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"{expected} != {actual}");

    [Fact]
    public void SceneComponentLoadsPathsAndGivesThemBack()
    {
        SceneHost host = Load();
        IPathBase path = ResSceneManager.Instance.PathManager.GetPath("open");
        Assert.Equal(4, path.count);
        // GetPoints returns the key points in the order they were saved.
        Assert.Equal(new Vector3(2, 0, 2), path.GetPoints()[2]);
        string saved = host.GetProperty("Ground", "AgentComponent_ResScenesComponent", "SceneDatas");
        host.DestroyAll();
        // Destroying the host unregisters the paths, so the restore below starts from nothing.
        Assert.Null(ResSceneManager.Instance.PathManager.GetPath("open"));

        ResSceneManager.Instance.Init(new SceneData { SceneDataPath = LitJson.JsonMapper.ToObject(saved)["SceneDataPath"].AsString });
        Assert.True(ResSceneManager.Instance.PathManager.GetPath("closed").close);
        // The closed path returns one more point than its four key points.
        Assert.Equal(5, ResSceneManager.Instance.PathManager.GetPath("closed").GetPoints().Count);
        ResSceneManager.Instance.Destroy();
    }

    [Fact]
    public void MaskCodeGridGivesEachCellsCodeAndKeepsThemThroughSaveAndLoad()
    {
        SceneHost host = Load();
        ISceneMaskCodeManager codes = ResSceneManager.Instance.MaskCodeManager;
        // A grid of 3 by 3 cells of size 1 with its corner at (10,0,10); each cell gets the code 1
        // << i.
        GridData grid = codes.GetGridContain(codes.CreateGridBounds(new Vector3(10, 0, 10), 3, 1));
        for (int i = 0; i < grid.Datas.Count; i++) grid.Datas[i].maskcode = 1 << i;
        var inside = new[] { new Vector3(10.5f, 0, 10.5f), new Vector3(12.9f, 0, 10.1f), new Vector3(11.5f, 0, 12.5f) };
        // A cell's index is x cell + 3 × z cell. (12.9,10.1) is cell (2,0), index 2, code 4;
        // (11.5,12.5) is cell (1,2), index 7, code 128.
        int[] expected = { 1, 4, 128 };
        SceneData data = null;
        Assert.True(ResSceneManager.Instance.GetSceneData(ref data));
        // The grid is saved with GetSceneData and loaded again before the codes are checked.
        ResSceneManager.Instance.Init(data);
        for (int i = 0; i < inside.Length; i++) Assert.Equal(expected[i], codes.GetNode(inside[i]).mapData.maskcode);
        // x = 9.5 lies just outside the grid, so no node is found.
        Assert.Null(codes.GetNode(new Vector3(9.5f, 0, 10.5f)));
        host.DestroyAll();
    }

    [Fact]
    public void MaskCodeGridSavedUnderADecimalCommaLoadsItsCellsBack()
    {
        SceneHost host = Load();
        ISceneMaskCodeManager codes = ResSceneManager.Instance.MaskCodeManager;
        // This is a 2 by 2 grid starting at (10.5,0,10); index 3 is cell (1,1), spanning x 11.5 to
        // 12.5 and z 11 to 12.
        codes.GetGridContain(codes.CreateGridBounds(new Vector3(10.5f, 0, 10), 2, 1)).Datas[3].maskcode = 8;
        CultureInfo culture = CultureInfo.CurrentCulture;
        var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        (comma.NumberFormat.NumberDecimalSeparator, comma.NumberFormat.NumberGroupSeparator) = (",", ".");
        // The save and reload both run under a comma decimal separator; the original culture is
        // restored before the checks.
        CultureInfo.CurrentCulture = comma;
        SceneData data = null;
        ResSceneManager.Instance.GetSceneData(ref data);
        ResSceneManager.Instance.Init(data);
        CultureInfo.CurrentCulture = culture;
        GridNode node = codes.GetNode(new Vector3(12, 0, 11.5f));
        // The node's stored position is the cell centre, (12,0,11.5), and it keeps its code.
        Assert.Equal((8, new Vector3(12, 0, 11.5f)), (node.mapData.maskcode, node.mapData.position));
        host.DestroyAll();
    }

    [Fact]
    public void RemovedMaskCodeGridIsNoLongerFoundAndANewOneInItsPlaceIs()
    {
        SceneHost host = Load();
        ISceneMaskCodeManager codes = ResSceneManager.Instance.MaskCodeManager;
        GridData grid = codes.GetGridContain(codes.CreateGridBounds(new Vector3(10, 0, 10), 2, 1));
        grid.Datas[0].maskcode = 1;
        Assert.True(codes.RemoveGridData(grid));
        // No grid covers (0.5,0,0.5) at this point.
        Assert.Null(codes.GetNode(new Vector3(0.5f, 0, 0.5f)));
        codes.CreateGridBounds(Vector3.zero, 2, 1);
        // A newly created grid covering that point has cells with code 0.
        Assert.Equal(0, codes.GetNode(new Vector3(0.5f, 0, 0.5f)).mapData.maskcode);
        host.DestroyAll();
    }

    [Fact]
    public void TerrainEditorCameraGivesTheMainCameraBackWhenEditingEnds()
    {
        var main = new GameObject("Main Camera") { tag = "MainCamera" };
        main.AddComponent<Camera>();
        var cameras = new CameraController { IsEditor = true };
        // Turning editing off must reactivate the tagged main camera and deactivate the map
        // controller camera.
        cameras.IsEditor = false;
        Assert.Equal((true, false), (main.activeInHierarchy, cameras.MapControllerCamera.activeInHierarchy));
        Object.Destroy(cameras.MapControllerCamera);
        Object.Destroy(main);
    }

    [Fact]
    public void GlobalLayersMapNamesToNumbersAndBack()
    {
        SceneHost host = Load();
        IGlobalComponent global = SRServiceResAgentMgr.Ins.GetAgent(host.Objects["Ground"]).GetComponent<IGlobalComponent>();
        Assert.Equal("Ground", global.LayerToName(8));
        Assert.Equal(8, global.NameToLayer("Ground"));
        // An unnamed layer maps to the empty string, and an unknown name maps to -1.
        Assert.Equal("", global.LayerToName(3));
        Assert.Equal(-1, global.NameToLayer("Water"));
        host.DestroyAll();
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)] // by the character controller: the first segment too is walked, and each segment to its end
    public void PathMoveBySpeedWalksBothLoopsFromTheStartAndEndsOnce(int controllerType)
    {
        SceneHost host = Load();
        host.Objects["Walker"].AddComponent<CharacterController>();
        int ends = 0;
        // The path is run twice at speed 2 (0.2 per frame). After 5 frames the walker has covered
        // 1.0, at (1,0,0); after 15 it has covered 3.0, 2 along x and 1 along z; after 30 it
        // reaches the end, (0,0,2).
        List<Vector3> p = Walk(host, "open", 2, false, 2, 70, () => ends++, controllerType);
        Near(new Vector3(1, 0, 0), p[4]);
        Near(new Vector3(2, 0, 1), p[14]);
        Near(new Vector3(0, 0, 2), p[29]);
        // After reaching the end on frame 30, the walker is back at the start on frame 31 and 0.2
        // along on frame 32.
        Near(new Vector3(0.2f, 0, 0), p[31]); // the second loop starts on the first segment
        // The second loop ends 30 frames after it starts, at frame 61.
        Near(new Vector3(0, 0, 2), p[60]);
        // The end message is sent once, after the last loop, not after each loop.
        Assert.Equal(1, ends);
        host.DestroyAll();
    }

    [Fact]
    public void PointMoveArrivesAndCallsBeginAndEnd()
    {
        SceneHost host = Load();
        GameObject walker = host.Objects["Walker"];
        IMoveComponent move = SRServiceResAgentMgr.Ins.GetAgent(walker).AddComponent<IMoveComponent>();
        // The component was added at run time, so it is activated by hand and given its target
        // before moving.
        move.ManualActiveComponent();
        move.SetTarget(walker);
        string log = "";
        Vector3 first = Vector3.zero;
        // The walker starts at (5,0,5), two units short of the first target.
        move.MoveToPosition(new Vector3(5, 0, 7), () => log += "begin ", null, () =>
        {
            log += "end ";
            first = walker.transform.position; // a move started from the end callback keeps its callbacks
            move.MoveToPosition(new Vector3(5, 0, 8), () => log += "begin2 ", null, () => log += "end2", 0);
        }, 0);
        host.Tick(40);
        Near(new Vector3(5, 0, 7), first);
        // Forty ticks are enough for both moves; the walker ends at the second target.
        Near(new Vector3(5, 0, 8), walker.transform.position);
        Assert.Equal("begin end begin2 end2", log);
        host.DestroyAll();
    }

    [Fact]
    public void ClosedPathReturnsToItsStartEvenWhenFramesDivideTheSegmentsExactly()
    {
        SceneHost host = Load();
        int ends = 0;
        // Each side of 1 takes exactly 5 frames at 0.2 per frame. After 6 frames the walker is 0.2
        // up the second side, and after 20 it is back at (0,0,0).
        List<Vector3> p = Walk(host, "closed", 1, false, 2, 25, () => ends++);
        Near(new Vector3(1, 0, 0.2f), p[5]);
        Near(new Vector3(0, 0, 0), p[19]);
        Assert.Equal(1, ends);
        host.DestroyAll();
    }

    [Fact]
    public void PathMoveByTimeTakesTheGivenTime()
    {
        SceneHost host = Load();
        int ends = 0;
        // The open path is 6 long and 1.5 s is 15 frames, so 0.4 per frame. Five frames reach
        // (2,0,0), and fifteen reach the end.
        List<Vector3> p = Walk(host, "open", 1, true, 1.5f, 20, () => ends++);
        Near(new Vector3(2, 0, 0), p[4]);
        Near(new Vector3(0, 0, 2), p[14]);
        Assert.Equal(1, ends);
        host.DestroyAll();
    }

    [Fact]
    public void EndlessPathMoveKeepsLoopingWithoutEnd()
    {
        SceneHost host = Load();
        int ends = 0;
        // A count of -1 loops with no end. Frame 27 is frame 6 of the second lap, and frame 48 is
        // frame 6 of the third, so both are at (1,0,0.2).
        List<Vector3> p = Walk(host, "closed", -1, false, 2, 50, () => ends++);
        Near(new Vector3(1, 0, 0.2f), p[26]); // a lap is 20 frames and a frame to turn round
        Near(new Vector3(1, 0, 0.2f), p[47]);
        Assert.Equal(0, ends);
        host.DestroyAll();
    }
}
