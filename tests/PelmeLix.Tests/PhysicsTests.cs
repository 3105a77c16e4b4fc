/*
 * Tests the collider, collider group, air wall, rigidbody and character components. Each test
 * builds a scene with one agent "A" through Scene and reads back the Unity components that the
 * wrapper created. It then reads the wrapper's saved inspector property through GetProperty to
 * check that data round-trips. Com<T> reaches the component behind a wrapper, so tests can drive
 * it directly. Each test ends with DestroyAll so the next scene starts empty.
 */
using System.Linq;
using Example;
using Newtonsoft.Json.Linq;
using PelmeLix;
using UnityEngine;
using Xunit;

public class PhysicsTests
{
    /// <summary>One agent "A" with the given wrapper and its inspector property (and more wrappers); children are plain nodes under A.</summary>
    private static SceneHost Scene(string wrapper, string property, string value, string more = "", params string[] children)
    {
        // The module is started before a host is created, as in every other scene-building test.
        SceneHost.StartModule();
        var h = new SceneHost();
        // A child "Body/Head" becomes a node named "Head" whose parent is "Body"; a bare "Arm" is
        // parented to "A". Objects are looked up by last segment only, so child names must be
        // unique. Every child sits one unit above its parent.
        string kids = string.Concat(children.Select(c =>
            $",{{\"name\":\"{c.Split('/').Last()}\",\"parent\":\"{(c.Contains('/') ? c.Split('/')[^2] : "A")}\",\"position\":[0,1,0]}}"));
        // The `more` text goes between the agent object and the tested wrapper, so it must end
        // with a comma, as Slot does.
        h.Load("{\"objects\":[{\"name\":\"A\",\"position\":[1,0,0],\"components\":[" +
               "{\"type\":\"AgentComponent_ResAgentObj\",\"properties\":{\"resAgentObjPropertyData\":{\"Guid\":\"phys-a\"}}}," + more +
               $"{{\"type\":\"{wrapper}\",\"properties\":{{\"{property}\":{value}}}}}]}}{kids}]}}");
        // One tick runs before the host is returned, so the components have built their Unity
        // objects by the time a test inspects them.
        h.Tick(1);
        return h;
    }

    private const string Slot = "{\"type\":\"AgentComponent_SlotComponent\"},";
    /// <summary>
    /// Reads each wrapper's public "Component" field by reflection; Single throws unless exactly
    /// one wrapper holds a T.
    /// </summary>
    private static T Com<T>(SceneHost h) where T : ISRServiceResComponent =>
        h.Wrappers.Select(w => w.GetType().GetField("Component")?.GetValue(w)).OfType<T>().Single();

    /// <summary>
    /// Body has a solid box and Body/Head has a trigger capsule; the tests below show type 0 makes
    /// a BoxCollider and type 2 a CapsuleCollider.
    /// </summary>
    private const string ColliderData = "{\"Version\":\"v0.2\",\"BlInitTreeStruct\":0,\"ColliderNodeList\":[" +
        "{\"ColliderPath\":\"Body\",\"IsHaveModify\":true,\"ColliderInfoList\":[{\"Type\":0,\"IsActive\":true,\"IsTrigger\":false,\"ColliderID\":\"box\",\"CenterX\":0.0,\"CenterY\":0.5,\"CenterZ\":0.0,\"SizeX\":1.0,\"SizeY\":2.0,\"SizeZ\":0.3}]}," +
        "{\"ColliderPath\":\"Body/Head\",\"IsHaveModify\":true,\"ColliderInfoList\":[{\"Type\":2,\"IsActive\":true,\"IsTrigger\":true,\"ColliderID\":\"cap\",\"CenterX\":0.0,\"CenterY\":0.0,\"CenterZ\":0.0,\"Radius\":0.25,\"Hight\":1.5,\"Direction\":1}]}]}";

    [Fact]
    public void Collider_RestoresSavedShapes_SavesTheSameData_AddedThenDeletedIsGone()
    {
        var h = Scene("AgentComponent_ColliderComponent", "ColliderNodeList", ColliderData, Slot, "Body", "Body/Head", "Body/Arm");
        var box = h.Objects["Body"].GetComponent<BoxCollider>();
        var cap = h.Objects["Head"].GetComponent<CapsuleCollider>();
        Assert.Equal((new Vector3(1, 2, 0.3f), new Vector3(0, 0.5f, 0)), (box.size, box.center));
        Assert.Equal((0.25f, 1.5f, true), (cap.radius, cap.height, cap.isTrigger));
        // Saving straight after load must reproduce the input JSON structurally, key order aside.
        Assert.True(JToken.DeepEquals(JToken.Parse(ColliderData), JToken.Parse(h.GetProperty("A", "AgentComponent_ColliderComponent", "ColliderNodeList"))));

        var com = Com<IColliderComponent>(h);
        Transform arm = h.Objects["Arm"].transform;
        // The nodes are gathered before AddCollider is called on Arm, which has no saved node.
        com.FindAllColliderNodes();
        // Type 1 adds a sphere; deleting it by its generated ID must remove both the Unity
        // collider and the saved entry.
        string id = com.AddCollider(arm, 1).ColliderID;
        com.DeleteColliderById(arm, id);
        Assert.Null(arm.GetComponent<SphereCollider>());
        Assert.DoesNotContain(id, h.GetProperty("A", "AgentComponent_ColliderComponent", "ColliderNodeList"));
        h.DestroyAll();
    }

    [Fact]
    public void Collider_EachShapeAddedOnTheRoot_SavedAndRestored_UnknownShapeNotAdded()
    {
        const string empty = "{\"ColliderNodeList\":[]}";
        var h = Scene("AgentComponent_ColliderComponent", "ColliderNodeList", empty, Slot);
        var com = Com<IColliderComponent>(h);
        Transform root = h.Objects["A"].transform;
        // The root's node is looked up before shapes are added to it.
        com.FindColliderNode(root);
        // Types 0 to 3 each add a shape, while 7 returns null and adds nothing, so the node holds
        // exactly four infos.
        for (int type = 0; type < 4; type++) Assert.NotNull(com.AddCollider(root, type));
        Assert.Null(com.AddCollider(root, 7));
        Assert.Equal(4, com.FindColliderNode(root).ColliderInfoBaseList.Count);
        string saved = h.GetProperty("A", "AgentComponent_ColliderComponent", "ColliderNodeList");
        h.DestroyAll();

        h = Scene("AgentComponent_ColliderComponent", "ColliderNodeList", saved, Slot);
        var shapes = h.Objects["A"].GetComponents<Collider>().Select(c => c.GetType().Name);
        // After reload the shapes come back in the order they were added: box, sphere, capsule,
        // mesh.
        Assert.Equal(new[] { "BoxCollider", "SphereCollider", "CapsuleCollider", "MeshCollider" }, shapes);
        // The capsule was never resized, so its height of 2 comes through the save unchanged.
        Assert.Equal(2f, h.Objects["A"].GetComponent<CapsuleCollider>().height);
        h.DestroyAll();
    }

    [Fact]
    public void Collider_WithoutTheSlotComponent_ListingTheNodesGivesTheEmptyList()
    {
        var h = Scene("AgentComponent_ColliderComponent", "ColliderNodeList", ColliderData, "", "Body");
        // The collider data names a node, but without a slot component no nodes are listed.
        Assert.Empty(Com<IColliderComponent>(h).FindAllColliderNodes());
        h.DestroyAll();
    }

    [Fact]
    public void ColliderGroups_RoundTrip()
    {
        const string groups = "{\"Version\":\"v0.2\",\"BlInitTreeStruct\":0,\"ColliderCustomTypeList\":[" +
            "{\"NodePathList\":[{\"NodePath\":\"Body\"},{\"NodePath\":\"Body/Head\"}],\"CustomName\":\"Upper\"}," +
            "{\"NodePathList\":[{\"NodePath\":\"[Root]\"},{\"NodePath\":\"Body/Arm\"}],\"CustomName\":\"Outer\"}]}";
        // "[Root]" is the agent itself; the other paths are resolved below it.
        var h = Scene("AgentComponent_ColliderCustomGroupComponent", "ColliderCustomTypeList", groups, Slot, "Body", "Body/Head", "Body/Arm");
        Assert.True(JToken.DeepEquals(JToken.Parse(groups), JToken.Parse(h.GetProperty("A", "AgentComponent_ColliderCustomGroupComponent", "ColliderCustomTypeList"))));
        var outer = Com<IColliderCustomGroupComponent>(h).GetCustomTypeList()[1];
        // The second group resolves to A's transform and then Arm's, in listed order.
        Assert.Equal(new[] { h.Objects["A"].transform, h.Objects["Arm"].transform }, outer.NodePathList.Select(n => n.Node));
        h.DestroyAll();
    }

    [Fact]
    public void AirWall_IsABoxOfTheSavedSize_GoneAfterDestroy()
    {
        // Each field is stored as a string holding a JSON array rather than as a nested array.
        var h = Scene("AgentComponent_AirWallComponent", "AirWallData",
            "{\"AirWallPosition\":\"[1,0,0]\",\"AirWallRotation\":\"[0,90,0]\",\"AirWallSize\":\"[4,2,1]\"}");
        GameObject a = h.Objects["A"];
        var box = a.GetComponent<BoxCollider>();
        Assert.Equal(new Vector3(4, 2, 1), box.size);
        // The check is to 3 decimal places, since Euler angles read back from a rotation can drift
        // slightly.
        Assert.Equal(90f, a.transform.localEulerAngles.y, 3);
        // Calling OnDestroy on the wrapper alone removes the box, before the host's own teardown
        // runs.
        h.Wrappers.OfType<AgentComponent_AirWallComponent>().Single().OnDestroy();
        Assert.Null(a.GetComponent<BoxCollider>());
        h.DestroyAll();
    }

    [Fact]
    public void Rigidbody_GetsTheSavedValues()
    {
        var h = Scene("AgentComponent_RigidbodyComponent", "RigidbodyData",
            "{\"RigidbodyData\":{\"Mass\":3,\"Drag\":0.5,\"AngularDrag\":0.05,\"IsUseGravity\":false,\"IsKinematic\":false}}");
        var rb = h.Objects["A"].GetComponent<Rigidbody>();
        Assert.Equal((3f, 0.5f, false, false), (rb.mass, rb.drag, rb.useGravity, rb.isKinematic));
        h.DestroyAll();
    }

    [Fact]
    public void Character_MakesTheControllerWithSavedSize_DisableDisablesIt()
    {
        var h = Scene("AgentComponent_CharacterComponent", "CharacterDataInfo",
            "{\"State\":1,\"CharacterCenter\":\"[0,1,0]\",\"SlopeLimit\":45,\"StepOffset\":0.3,\"SkinWidth\":0.08,\"MinMoveDistance\":0.001,\"Radius\":0.4,\"Height\":1.8}");
        var cc = h.Objects["A"].GetComponent<CharacterController>();
        // State 1 in the saved data leaves the controller enabled.
        Assert.Equal((0.4f, 1.8f, true), (cc.radius, cc.height, cc.enabled));
        // The character wrapper is found by its generic base type, whose Component field is typed
        // as ICharacterComponent.
        var wrapper = h.Wrappers.OfType<AgentComponent_ComponentACBase<ICharacterComponent, CharacterComponentProperty>>().Single();
        wrapper.Component.EnableController(false);
        Assert.False(cc.enabled);
        // Disabling the controller is written back to the saved property as State 0.
        Assert.Contains("\"State\":0", h.GetProperty("A", "AgentComponent_CharacterComponent", "CharacterDataInfo"));
        h.DestroyAll();
    }
}
