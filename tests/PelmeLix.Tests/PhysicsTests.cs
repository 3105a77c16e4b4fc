using System.Linq;
using Example;
using PelmeLix;
using UnityEngine;
using Xunit;

public class PhysicsTests
{
    /// <summary>One agent "A" with the given wrapper and its inspector property; children are plain nodes under A.</summary>
    private static SceneHost Scene(string wrapper, string property, string value, params string[] children)
    {
        SceneHost.StartModule();
        var h = new SceneHost();
        string kids = string.Concat(children.Select(c =>
            $",{{\"name\":\"{c.Split('/').Last()}\",\"parent\":\"{(c.Contains('/') ? c.Split('/')[^2] : "A")}\",\"position\":[0,1,0]}}"));
        h.Load("{\"objects\":[{\"name\":\"A\",\"position\":[1,0,0],\"components\":[" +
               "{\"type\":\"AgentComponent_ResAgentObj\",\"properties\":{\"resAgentObjPropertyData\":{\"Guid\":\"phys-a\"}}}," +
               $"{{\"type\":\"{wrapper}\",\"properties\":{{\"{property}\":{value}}}}}]}}{kids}]}}");
        h.Tick(1);
        return h;
    }

    [Fact]
    public void AirWall_IsABoxOfTheSavedSize_GoneAfterDestroy()
    {
        var h = Scene("AgentComponent_AirWallComponent", "AirWallData",
            "{\"AirWallPosition\":\"[1,0,0]\",\"AirWallRotation\":\"[0,90,0]\",\"AirWallSize\":\"[4,2,1]\"}");
        GameObject a = h.Objects["A"];
        var box = a.GetComponent<BoxCollider>();
        Assert.Equal(new Vector3(4, 2, 1), box.size);
        Assert.Equal(90f, a.transform.localEulerAngles.y, 3);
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
        Assert.Equal((0.4f, 1.8f, true), (cc.radius, cc.height, cc.enabled));
        var wrapper = h.Wrappers.OfType<AgentComponent_ComponentACBase<ICharacterComponent, CharacterComponentProperty>>().Single();
        wrapper.Component.EnableController(false);
        Assert.False(cc.enabled);
        Assert.Contains("\"State\":0", h.GetProperty("A", "AgentComponent_CharacterComponent", "CharacterDataInfo"));
        h.DestroyAll();
    }
}
