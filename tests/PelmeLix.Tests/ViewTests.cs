/*
 * Exercises the view-range component through a scene loaded from JSON, driving it frame by frame
 * with SceneHost.Tick and checking listener events, in-range and nearest agent lists, gizmo
 * outlines and saved settings. Load rewrites the sensor type in the JSON text before loading, so
 * one scene file serves every sensor variant. Each test ends with DestroyAll.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using Newtonsoft.Json.Linq;
using PelmeLix;
using PelmeLix.ViewRangeComponent;
using UnityEngine;
using Xunit;

public class ViewTests
{
    // example/scenes/viewrange.json: Watcher at the origin facing +z, radius (far plane) 5, near 1.5, 90° field of view,
    // sensor 1.6 up; Walker starts 10 ahead, walks to (1,0,3) on frame 3 and back out to (1,0,8) on frame 6; Behind stays at (0,0,-3).
    static SceneHost Load(out IViewRangeComponent view, string sensorType = "0")
    {
        SceneHost.StartModule();
        var h = new SceneHost();
        // The replacement only takes effect if the file contains exactly "\"SensorType\": 0" with
        // that spacing; otherwise the scene keeps its own sensor type.
        h.Load(File.ReadAllText(Path.Combine(BlueprintTests.FindRoot(), "example", "scenes", "viewrange.json")).Replace("\"SensorType\": 0", "\"SensorType\": " + sensorType));
        // Single throws unless the scene has exactly one view-range wrapper.
        view = h.Wrappers.OfType<AgentComponent_ViewRangeComponent>().Single().Component;
        return h;
    }

    [Fact]
    public void WalkerInFrontEntersAndLeaves_AgentBehindIsNotSeen_BrushOnTheOutline()
    {
        var h = Load(out var view);
        var events = new List<string>();
        view.AddAgentObjEnterListener(g => events.Add("enter " + g));
        view.AddAgentObjOutListener(g => events.Add("out " + g));
        view.SetGizmosShow(true);

        // By frame 3 Walker is at (1,0,3): distance about 3.2, between near 1.5 and far 5, and
        // atan(1/3) is about 18°, inside the 45° half-angle, so it enters once.
        h.Tick(4);
        Assert.Equal(new[] { "enter g-walker" }, events);
        Assert.Equal(new[] { "g-walker" }, view.GetAllResAgentInRange().Select(a => a.AgentGuid));
        Assert.Equal(new[] { "g-walker" }, view.GetNearestResAgent().Select(a => a.AgentGuid));
        // The outline is centred on the sensor offset, 1.6 up from the Watcher at the origin.
        var center = new Vector3(0, 1.6f, 0);
        foreach (var (line, r) in new[] { ("NearLine", 1.5f), ("FarLine", 5f) })
        {
            var lr = h.Objects["Watcher"].transform.Find("ServiceResourceGizmos/ViewRangeComponent/LineGroup/" + line).GetComponent<LineRenderer>();
            Assert.Equal(5, lr.positionCount);
            // Every one of the five points lies on the near or far radius, to three decimal
            // places.
            for (int i = 0; i < 5; i++) Assert.Equal(r, Vector3.Distance(lr.GetPosition(i), center), 3);
        }
        // Seven frames in all: on frame 6 Walker is at (1,0,8), beyond the far plane of 5, so an
        // out event follows.
        h.Tick(3);
        Assert.Equal(new[] { "enter g-walker", "out g-walker" }, events);
        Assert.Empty(view.GetAllResAgentInRange());
        h.DestroyAll();
    }

    [Fact]
    public void SphereSensorRaisesEnterAndOutForWhatComesIntoItsSphere()
    {
        var h = Load(out var view);
        // Reads the private _sensor field by reflection, so renaming that field breaks this test.
        var sensor = (ISensorBase)view.GetType().GetField("_sensor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
        var events = new List<string>();
        sensor.AddOnSensorEnterListener(o => events.Add("enter " + o.name));
        sensor.AddOnSensorOutListener(o => events.Add("out " + o.name));
        h.Tick(7);
        // Behind at distance 3 is inside the radius-5 sphere, so the sensor reports it even though
        // it is outside the field of view.
        Assert.Equal(new[] { "enter Behind", "enter Walker", "out Walker" }, events);   // the sphere alone: no field of view
        h.DestroyAll();
    }

    [Fact]
    public void NoSensorTypeLoadsSavesAndIsDestroyed()
    {
        var h = Load(out var view, "-1");   // ESensorType.None: no sensor and no sensor data
        h.Tick(2);
        Assert.Empty(view.GetAllResAgentInRange());
        // The saved info keeps the -1 sensor type rather than falling back to another value.
        Assert.Equal(-1, (int)JObject.Parse(h.GetProperty("Watcher", "AgentComponent_ViewRangeComponent", "ViewRangeInfo"))["SensorType"]);
        h.DestroyAll();
    }

    [Fact]
    public void SavedSettingsComeBackAsLoaded()
    {
        var h = Load(out var view);
        Assert.Equal(new Vector3(0, 1.6f, 0), view.offset);
        var saved = JObject.Parse(h.GetProperty("Watcher", "AgentComponent_ViewRangeComponent", "ViewRangeInfo"));
        Assert.Equal(new[] { 90.0, 1.5, 5.0 }, new[] { "FOV", "NearClipPlane", "FarClipPlane" }.Select(k => (double)saved[k]));
        var solid = (JObject)saved["SolidData"];
        Assert.Equal("Eyes", (string)solid["TransPath"]);
        // Rounded because the stored floats such as 1.6 do not convert exactly to double.
        Assert.Equal(new[] { 0, 1.6, 0, 5.0 }, new[] { "OffsetX", "OffsetY", "OffsetZ", "Radius" }.Select(k => System.Math.Round((double)solid[k], 3)));
        h.DestroyAll();
    }

    [Theory]
    [InlineData(0, 2.9f, 3f, true)]     // 44° to the right
    [InlineData(0, 3.2f, 3f, false)]    // 47° to the right
    [InlineData(0, 0f, 1f, false)]      // nearer than the near plane
    [InlineData(0, 0.2f, -3f, false)]   // behind, inside the radius
    [InlineData(350, 1f, 3f, true)]     // facing 350°, target at 18°: the difference wraps to 28°
    public void FieldOfViewAndNearFarDecideWhoIsInRange(float watcherYaw, float x, float z, bool seen)
    {
        var h = Load(out var view);
        // Pose changes are made before Tick so the single frame sees them.
        h.Objects["Watcher"].transform.eulerAngles = new Vector3(0, watcherYaw, 0);
        h.Objects["Walker"].transform.position = new Vector3(x, 0, z);
        // Behind is moved far outside the radius so only Walker can be in range.
        h.Objects["Behind"].transform.position = new Vector3(0, 0, 50);
        h.Tick(1);
        Assert.Equal(seen ? new[] { "g-walker" } : new string[0], view.GetAllResAgentInRange().Select(a => a.AgentGuid));
        h.DestroyAll();
    }

    [Fact]
    public void NearestIsTheCloserOfTheAgentsInView()
    {
        var h = Load(out var view);
        h.Objects["Walker"].transform.position = new Vector3(0, 0, 4.5f);
        // Behind at (-1,0,2) is about 2.24 away at roughly 27° left; Walker is 4.5 straight ahead,
        // so both are in view and Behind is nearer.
        h.Objects["Behind"].transform.position = new Vector3(-1, 0, 2);
        h.Tick(1);
        // Sorted so the assertion does not depend on the order the component returns agents.
        Assert.Equal(new[] { "g-behind", "g-walker" }, view.GetAllResAgentInRange().Select(a => a.AgentGuid).OrderBy(g => g));
        Assert.Equal(new[] { "g-behind" }, view.GetNearestResAgent().Select(a => a.AgentGuid));
        h.DestroyAll();
    }
}
