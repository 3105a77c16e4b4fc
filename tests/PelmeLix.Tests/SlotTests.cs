/*
 * Tests the slot component, which turns an agent's bone hierarchy into a tree of slots. Added
 * slots can be moved, rotated, renamed, deleted and saved. Other agents can be bound to a slot
 * through a named bind point on their own slot component. The scene places three bones one unit
 * apart above a robot at (2,0,0), so Bone1, Bone2 and Bone3 sit at heights 1, 2 and 3. The world
 * positions checked below follow from that.
 */
using System.Linq;
using System.Reflection;
using Example;
using PelmeLix;
using PelmeLix.SlotComponent;
using UnityEngine;
using Xunit;

public class SlotTests
{
    // Robot: an agent whose model is a chain of three bones; Sword: an agent with a bind point "Grip".
    private static string Scene(string robotSlots = "{}", string grip = "\"LocalPositionY\":0.5,\"LocalRotationW\":1") => @"{""objects"":[
        {""name"":""Robot"",""position"":[2,0,0],""guid"":""robot-node"",""components"":[
            {""type"":""AgentComponent_ResAgentObj"",""properties"":{""resAgentObjPropertyData"":{""Guid"":""g-robot""}}},
            {""type"":""AgentComponent_SlotComponent"",""properties"":{""SlotInfo"":" + robotSlots + @"}}]},
        {""name"":""Bone1"",""parent"":""Robot"",""position"":[0,1,0]},
        {""name"":""Bone2"",""parent"":""Bone1"",""position"":[0,1,0]},
        {""name"":""Bone3"",""parent"":""Bone2"",""position"":[0,1,0]},
        {""name"":""Sword"",""position"":[5,0,0],""guid"":""sword-node"",""components"":[
            {""type"":""AgentComponent_ResAgentObj"",""properties"":{""resAgentObjPropertyData"":{""Guid"":""g-sword""}}},
            {""type"":""AgentComponent_SlotComponent"",""properties"":{""SlotInfo"":{""BindPointInfos"":[
                {""BindID"":""bp-grip"",""Guid"":""g-sword"",""Name"":""Grip""," + grip + @"}]}}}]}]}";

    /// <summary>
    /// Looks up the slot component through the agent manager rather than through a wrapper.
    /// </summary>
    private static ISlotComponent Slots(SceneHost h, string name) =>
        SRServiceResAgentMgr.Ins.GetAgent(h.Objects[name]).GetComponent<ISlotComponent>();

    private static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-4f, $"{expected} != {actual}");

    [Fact]
    public void SlotTreeIsBuiltFromBonesAndSlotsAreAddedMovedRenamedDeleted()
    {
        SceneHost.StartModule();
        var h = new SceneHost();
        h.Load(Scene());
        ISlotComponent slots = Slots(h, "Robot");
        SlotInfo root = slots.GetSlotByName("[Root]"), b1 = slots.GetSlotByName("Bone1"), b2 = slots.GetSlotByName("Bone2");
        // The "[Root]" slot is the agent itself, and its parent ID is the literal "root".
        Assert.Equal("root", root.ParentSlotID);
        Assert.Equal(root.SlotID, b1.ParentSlotID);
        Assert.Equal(b2.SlotID, slots.GetSlotByName("Bone3").ParentSlotID);
        Assert.Same(h.Objects["Bone2"].transform, slots.GetSlotObject(b2.SlotID).SlotTransform);
        // The four slots are the root and the three bones.
        Assert.Equal(4, slots.GetAllSlotID().Count);

        string id = slots.AddSlot("Hand", h.Objects["Bone2"].transform, new Vector3(0, 0, 1), Quaternion.identity);
        // Bone2 is at (2,2,0), so a local offset of (0,0,1) puts Hand at (2,2,1).
        Near(new Vector3(2, 2, 1), h.Objects["Bone2"].transform.Find("Hand").position);
        slots.UpdateSlotLocalPos(id, new Vector3(1, 0, 0));
        slots.UpdateSlotLocalRot(id, Quaternion.Euler(0, 90, 0));
        slots.UpdateSlotName(id, "Grip");
        Transform hand = slots.GetSlotObjectByName("Grip").SlotTransform;
        Assert.Equal(b2.SlotID, slots.GetSlot(id).ParentSlotID);
        Assert.Equal("Grip", hand.name);
        // The new local position (1,0,0) under Bone2 gives (3,2,0), and a 90° turn about Y points
        // forward along +x.
        Near(new Vector3(3, 2, 0), hand.position);
        Near(Vector3.right, hand.forward);

        // A slot built from a bone can't be deleted, while an added slot can.
        Assert.False(slots.DeleteSlot(b1.SlotID));
        Assert.True(slots.DeleteSlot(id));
        Assert.Null(slots.GetSlot(id));
        // Deleting the slot also destroys its transform, leaving Bone3 as Bone2's only child.
        Assert.Equal(1, h.Objects["Bone2"].transform.childCount);
        h.DestroyAll();
    }

    [Fact]
    public void SlotWithoutItsNodeIsNotKept_AllPrimarySlotsAreDeletedAndBonesKept()
    {
        SceneHost.StartModule();
        var h = new SceneHost();
        h.Load(Scene());
        ISlotComponent slots = Slots(h, "Robot");
        Transform bone2 = h.Objects["Bone2"].transform;
        var hook = new SlotInfo("s-hook", slots.GetSlotByName("Bone2").SlotID, "Hook", 5, 0, Vector3.zero, Quaternion.identity);
        // SetSlotData reports success even though this entry is dropped.
        Assert.True(slots.SetSlotData(slots.GetAllSlotArray().Append(hook).ToList()));   // Bone2 has no child at index 5
        Assert.False(slots.ContainsSlotKey("s-hook"));
        Assert.Null(slots.GetSlotObjectByName("Hook"));
        Assert.False(slots.DeleteSlot("s-hook"));
        // No transform is created for the dropped slot.
        Assert.Equal(1, bone2.childCount);

        // The data manager is reached through the component's private field, so renaming that
        // field breaks this test.
        var mgr = (ISlotDataMgr)typeof(SlotComponent).GetField("_slotDataMgr", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(slots);
        mgr.DeleteAllPrimarySlot();
        Assert.Empty(slots.GetAllSlotID());
        // InitAllSlotData rebuilds the bone slots and binds them to the existing bones rather than
        // new transforms.
        slots.InitAllSlotData();
        Assert.Equal(4, slots.GetAllSlotID().Count);
        Assert.Same(bone2, slots.GetSlotObject(slots.GetSlotByName("Bone2").SlotID).SlotTransform);
        h.DestroyAll();
    }

    [Fact]
    public void AgentBoundToSlotByNameFollowsItAndStaysWhereItIsWhenUnbound()
    {
        SceneHost.StartModule();
        var h = new SceneHost();
        h.Load(Scene());
        ISlotComponent slots = Slots(h, "Robot");
        GameObject sword = h.Objects["Sword"];
        slots.AddSlot("Hand", h.Objects["Bone2"].transform, new Vector3(0, 0, 1), Quaternion.identity);
        Transform hand = slots.GetSlotObjectByName("Hand").SlotTransform;

        Assert.False(slots.BindActionByName("NoSuchSlot", sword, "g-sword", "Grip"));
        Assert.True(slots.BindActionByName("Hand", sword, "g-sword", "Grip"));
        Assert.Same(hand, sword.transform.parent);
        // The grip is 0.5 above the sword's origin with no rotation, so the origin ends 0.5 below
        // the slot.
        Near(hand.position - new Vector3(0, 0.5f, 0), sword.transform.position);   // the grip sits on the slot
        h.Objects["Robot"].transform.position = new Vector3(10, 0, 0);
        Near(hand.position - new Vector3(0, 0.5f, 0), sword.transform.position);

        Assert.True(slots.RemoveBindByName("Hand", sword, "g-sword", "Grip"));
        Assert.Null(sword.transform.parent);
        // On unbinding, the sword keeps its world position. The hand is at (10,0,0) + (0,2,0) +
        // (0,0,1), so the sword is at (10,1.5,1).
        Near(new Vector3(10, 1.5f, 1), sword.transform.position);
        h.DestroyAll();
    }

    [Fact]
    public void RotatedBindPointLandsOnTheSlot()
    {
        SceneHost.StartModule();
        var h = new SceneHost();
        // The grip sits at local x 0.5 and is turned 90° about Y; the quaternion's y and w are
        // both √½.
        h.Load(Scene(grip: "\"LocalPositionX\":0.5,\"LocalRotationY\":0.70710677,\"LocalRotationW\":0.70710677"));
        ISlotComponent slots = Slots(h, "Robot");
        Transform sword = h.Objects["Sword"].transform, bone3 = h.Objects["Bone3"].transform;
        Assert.True(slots.BindActionByName("Bone3", sword.gameObject, "g-sword", "Grip"));
        // The sword is placed so that its grip point, not its origin, lands on Bone3.
        Near(bone3.position, sword.TransformPoint(new Vector3(0.5f, 0, 0)));
        // The grip's rotated forward lines up with the bone's forward.
        Near(bone3.forward, sword.rotation * (Quaternion.Euler(0, 90, 0) * Vector3.forward));
        h.DestroyAll();
    }

    [Fact]
    public void SlotTreeSavedAndLoadedComesBackTheSame()
    {
        SceneHost.StartModule();
        var h = new SceneHost();
        h.Load(Scene());
        ISlotComponent slots = Slots(h, "Robot");
        string id = slots.AddSlot("Hand", h.Objects["Bone2"].transform, Vector3.zero, Quaternion.identity);
        slots.UpdateSlot(id, new Vector3(1, 0, 0), Quaternion.Euler(0, 90, 0));
        slots.UpdateSlotName(id, "Grip");
        // Each slot is recorded by ID with its parent, name, sibling index and ownership flag for
        // comparison after reload.
        var saved = slots.GetAllSlotArray().ToDictionary(s => s.SlotID, s => (s.ParentSlotID, s.Name, s.SiblingIndex, s.IsOwnSlot));
        string json = h.GetProperty("Robot", "AgentComponent_SlotComponent", "SlotInfo");
        h.DestroyAll();

        h = new SceneHost();
        // The saved JSON becomes the robot's SlotInfo in a fresh host, and the module is not
        // restarted.
        h.Load(Scene(json));
        slots = Slots(h, "Robot");
        Assert.Equal(saved, slots.GetAllSlotArray().ToDictionary(s => s.SlotID, s => (s.ParentSlotID, s.Name, s.SiblingIndex, s.IsOwnSlot)));
        Transform grip = slots.GetSlotObject(id).SlotTransform;
        Assert.Same(h.Objects["Bone2"].transform, grip.parent);
        Assert.Equal("Grip", grip.name);
        Near(new Vector3(3, 2, 0), grip.position);
        Near(Vector3.right, grip.forward);
        // Loading saved data recreates the Grip transform once, not alongside a copy.
        Assert.Equal(1, h.Objects["Bone2"].transform.Cast<Transform>().Count(t => t.name == "Grip"));
        h.DestroyAll();
    }
}
