/*
 * Drives the animation, audio and role-part components of scenes from the example scenes folder,
 * checking clip playback, begin and finish callbacks, pausing, layers and speed against frame
 * ticks, and round trips of their saved properties. Each test builds its own SceneHost through
 * LoadScene, which starts the module first, and ends with DestroyAll. Components are reached
 * through the agent manager from an object name. Several tests write a wrapper's string property
 * by reflection; the later asserts show the component reloading from the edited JSON.
 */
using System.Collections.Generic;
using System.IO;
using Example;
using LitJson;
using PelmeLix;
using UnityEngine;
using Xunit;

public class AnimTests
{
    /// <summary>
    /// Starts the module before every host, then loads the named file from example/scenes under the
    /// solution root that BlueprintTests.FindRoot finds.
    /// </summary>
    private static SceneHost LoadScene(string file)
    {
        SceneHost.StartModule();
        var host = new SceneHost();
        host.Load(File.ReadAllText(Path.Combine(BlueprintTests.FindRoot(), "example", "scenes", file)));
        return host;
    }

    /// <summary>
    /// Goes from object name to GameObject, then to its agent, then to the component by the
    /// interface type T.
    /// </summary>
    private static T Component<T>(SceneHost host, string obj) where T : ISRServiceResComponent
    {
        return SRServiceResAgentMgr.Ins.GetAgent(host.Objects[obj]).GetComponent<T>();
    }

    [Fact]
    public void AnimationAutoPlaysDefaultAndPlaysClipWithCallbacks()
    {
        var host = LoadScene("anim.json");
        var anim = Component<IAnimationComponent>(host, "Hero");
        // The default clip idle is already playing right after load, with no Play call.
        Assert.True(anim.IsAnimationClipPlay("idle"));

        var log = new List<string>();
        // The begin callback runs inside Play, before it returns, so the log already holds it on
        // the next line.
        anim.Play("wave", (n, c) => log.Add($"end {n} {c}"), n => log.Add("begin " + n));
        Assert.Equal(new[] { "begin wave" }, log);
        host.Tick(2);
        // After two plain frames, the ten paused frames must not finish the clip. At speed 2 one
        // resumed frame still leaves it running and the second ends it, so the end callback fires
        // exactly once, with count 1.
        anim.Pause();
        host.Tick(10);
        anim.Resume();
        anim.SetAnimatorSpeed("wave", 2f);
        host.Tick(1);
        Assert.Single(log);
        host.Tick(1);
        Assert.Equal(new[] { "begin wave", "end wave 1" }, log);
        Assert.False(anim.IsAnimationClipPlay("wave"));
        // Play returns null for run, a name that is not in the clip catalogue.
        Assert.Null(anim.Play("run"));

        // The saved AnimationProperty string goes back through DeSerialize, so the save must keep
        // both clips and the default name.
        string saved = host.GetProperty("Hero", "AgentComponent_AnimationComponent", "AnimationProperty");
        var reloaded = new AnimationComponentProperty();
        reloaded.DeSerialize(JsonMapper.ToObject(saved));
        Assert.Equal(2, reloaded.AnimationProperty.AnimationInfos.AnimationInfoList.Count);
        Assert.Equal("idle", reloaded.AnimationProperty.AnimationDefaultName);
        host.DestroyAll();
    }

    [Fact]
    public void BlueprintPlaysWaveThenLoopsIdleAndStopsIt()
    {
        var lines = new List<string>();
        System.Action<string> print = lines.Add;
        // The listener is added before loading because the blueprint prints during load.
        MessageHelper.MessageHelper.AddListener("Debug_Print2Console", print);
        var host = LoadScene("anim_bp.json");
        host.Tick(40);
        var anim = Component<IAnimationComponent>(host, "Hero");
        // The clip was stopped by then, so this Resume must not restart it: IsPlaying is still
        // false at the end.
        anim.Resume();
        host.Tick(20);
        MessageHelper.MessageHelper.RemoveListener("Debug_Print2Console", print);
        // The run line shows that a clip missing from the catalogue does not break the flow.
        // Idle's finish is reported at each loop end, twice, before the stop.
        Assert.Equal(new[] { "bp: play wave", "bp: play run (not in the catalogue)", "bp: wave finished",
            "bp: idle loop end", "bp: idle loop end", "bp: stop at frame 30" }, lines);
        Assert.False(anim.IsPlaying);
        host.DestroyAll();
    }

    [Fact]
    public void LoopingClipCallsFinishAtEachLoopEndAndStops()
    {
        var host = LoadScene("anim.json");
        var anim = Component<IAnimationComponent>(host, "Hero");
        var counts = new List<int>();
        // Stop first ends the auto-played default, so every finish call counted below belongs to
        // this Play.
        anim.Stop();
        anim.Play("idle", (n, c) => counts.Add(c));
        // A looping clip calls finish at each loop end with a running count: 25 frames reach two
        // loop ends (1, 2) but not a third.
        host.Tick(25);
        Assert.Equal(new[] { 1, 2 }, counts);
        anim.Stop();
        // Ten more frames after Stop add no finish calls.
        host.Tick(10);
        Assert.Equal(2, counts.Count);
        Assert.False(anim.IsPlaying);
        host.DestroyAll();
    }

    [Fact]
    public void LayerPlaysOverBaseAndIsControlledAlone()
    {
        var host = LoadScene("anim.json");
        var anim = Component<IAnimationComponent>(host, "Hero");
        var ends = new List<string>();
        anim.Stop();
        anim.Play("idle", (n, c) => ends.Add(n));
        // PlayWithLayer returns a handle for the layer calls, and idle on the base is still
        // reported as playing next to it.
        var layer = anim.PlayWithLayer("wave", (n, c) => ends.Add(n));
        Assert.True(anim.IsAnimationClipPlay("idle"));
        anim.PauseWithLayer(layer);
        // With the layer paused for 11 frames only idle ends, so pausing the layer leaves the base
        // running.
        host.Tick(11);
        Assert.Equal(new[] { "idle" }, ends);
        anim.ResumeWithLayer(layer);
        anim.SetAnimatorLayerSpeed(layer, 6f);
        // At speed 6, one resumed frame is enough to finish wave.
        host.Tick(1);
        Assert.Equal(new[] { "idle", "wave" }, ends);
        // Stop with no layer argument ends the layer too: no finish call follows.
        anim.Stop();
        host.Tick(10);
        Assert.Equal(2, ends.Count);
        host.DestroyAll();
    }

    [Fact]
    public void AudioListSavesAndLoadsAndPlaysThroughPlayer()
    {
        var host = LoadScene("audio.json");
        var audio = Component<IAudioComponent>(host, "Radio");
        string saved = host.GetProperty("Radio", "AgentComponent_AudioComponent", "AudioInfo");
        var reloaded = new AudioComponentProperty();
        reloaded.DeSerialize(JsonMapper.ToObject(saved));
        var json = new JsonData();
        reloaded.Serialize(json);
        // Save, reload and save again must give identical text, so every field of both entries
        // survives Serialize and DeSerialize.
        Assert.Equal(saved, json.ToJson());
        Assert.Equal(2, reloaded.AudioInfo.audioInfoDic.Count);

        AudioInfo music = audio.GetAudio("music");
        var source = music.AudioObj.GetComponent<AudioSource>();
        // The entry's settings reach the Unity AudioSource: volume 0.8, looping, spatialBlend 1
        // (fully 3D) and max distance 50.
        Assert.Equal((0.8f, true, 1f, 50f), (source.volume, source.loop, source.spatialBlend, source.maxDistance));
        Assert.False(source.isPlaying);
        music.SRAudioPlayer.Play();
        Assert.True(source.isPlaying);
        music.SRAudioPlayer.Stop();
        Assert.False(source.isPlaying);
        // Each entry gets its own player.
        Assert.NotSame(music.SRAudioPlayer, audio.GetAudio("beep").SRAudioPlayer);

        // Rename keeps the same AudioInfo object under the new key, and the saved property shows
        // the new name at once.
        audio.Rename("music", "song");
        Assert.Same(music, audio.GetAudio("song"));
        Assert.Contains("\"song\"", host.GetProperty("Radio", "AgentComponent_AudioComponent", "AudioInfo"));
        host.DestroyAll();
    }

    [Fact]
    public void AudioRenameToTakenNameAndReloadedListKeepTheLookupRight()
    {
        var host = LoadScene("audio.json");
        var audio = Component<IAudioComponent>(host, "Radio");
        AudioInfo music = audio.GetAudio("music");
        // Renaming onto a name already in the list leaves music under its old key.
        audio.Rename("music", "beep");
        Assert.Same(music, audio.GetAudio("music"));
        var wrapper = host.Wrappers.Find(w => w.GetType().Name == "AgentComponent_AudioComponent");
        var property = wrapper.GetType().GetProperty("AudioInfo");
        string saved = (string)property.GetValue(wrapper);
        // Writing the edited string back reloads the list: volume 0.8 becomes 0.5 and beep becomes
        // horn.
        property.SetValue(wrapper, saved.Replace("\"Volume\":0.8", "\"Volume\":0.5").Replace("\"beep\"", "\"horn\""));
        Assert.Null(audio.GetAudio("beep"));
        Assert.Equal((0.5, true), (audio.GetAudio("music").Volume, audio.GetAudio("horn") != null));
        // The reload destroys the old entry's object. Unity's overloaded == reports a destroyed
        // object as null, which a plain reference check would not.
        Assert.True(music.AudioObj == null);
        host.DestroyAll();
    }

    [Fact]
    public void IncompleteSoundEntryDoesNotEndTheSave()
    {
        var host = LoadScene("audio.json");
        var property = (AudioComponentProperty)Component<IAudioComponent>(host, "Radio").Propertys;
        // A blank AudioInfo put first is left out of Serialize, and both real entries after it are
        // still written.
        property.AudioInfo.audioInfoDic.Insert(0, new AudioInfo());
        var json = new JsonData();
        property.Serialize(json);
        Assert.Equal(2, json["audioInfoDic"].Count);
        host.DestroyAll();
    }

    [Fact]
    public void RolePartsPlayOnGroupThenOnOnePart()
    {
        var host = LoadScene("roleparts.json");
        var parts = Component<IRolePartsComponent>(host, "Robot");
        IAnimationComponent arm = Component<IAnimationComponent>(host, "Arm"), leg = Component<IAnimationComponent>(host, "Leg");
        Assert.True(arm.IsAnimationClipPlay("idle") && leg.IsAnimationClipPlay("idle"));
        var begun = new List<string>();
        // Playing on the group body reaches every part in it, so the begin callback runs once for
        // the arm and once for the leg.
        parts.Play("body", "wave", null, n => begun.Add(n));
        Assert.Equal(new[] { "wave", "wave" }, begun);
        Assert.True(arm.IsAnimationClipPlay("wave") && leg.IsAnimationClipPlay("wave"));
        parts.Pause("body", "wave");
        parts.Resume("body", "wave");
        Assert.True(arm.IsAnimationClipPlay("wave") && leg.IsAnimationClipPlay("wave"));
        // Playing on the part arm changes only the arm; the leg keeps wave.
        parts.Play("arm", "idle");
        Assert.True(arm.IsAnimationClipPlay("idle") && leg.IsAnimationClipPlay("wave"));
        parts.Pause("arm", "idle");
        // Stop after Pause ends the clip for good: a later Resume on the arm's animator does not
        // restart it.
        parts.Stop("arm", "idle");
        Assert.False(arm.IsPlaying);
        arm.Resume();
        Assert.False(arm.IsPlaying);
        host.DestroyAll();
    }

    [Fact]
    public void RolePartsBlueprintPlaysGroupThenPartAndNamesParts()
    {
        var lines = new List<string>();
        System.Action<string> print = lines.Add;
        MessageHelper.MessageHelper.AddListener("Debug_Print2Console", print);
        var host = LoadScene("roleparts_bp.json");
        IAnimationComponent arm = Component<IAnimationComponent>(host, "Arm"), leg = Component<IAnimationComponent>(host, "Leg");
        // The blueprint plays wave on both parts during load. Three frames on, only the arm has
        // moved to idle, and three more frames stop it.
        Assert.True(arm.IsAnimationClipPlay("wave") && leg.IsAnimationClipPlay("wave"));
        host.Tick(3);
        Assert.True(arm.IsAnimationClipPlay("idle") && leg.IsAnimationClipPlay("wave"));
        host.Tick(3);
        MessageHelper.MessageHelper.RemoveListener("Debug_Print2Console", print);
        Assert.False(arm.IsPlaying);
        // Only the second and fourth console lines are compared.
        Assert.Equal(new[] { "Arm", "leg" }, new[] { lines[1], lines[3] });
        host.DestroyAll();
    }

    [Fact]
    public void RolePartSetToUnknownGuidPlaysAndStopsWithoutIt()
    {
        var host = LoadScene("roleparts.json");
        var parts = Component<IRolePartsComponent>(host, "Robot");
        // ghost-1 names no agent in the scene, so part arm now includes a guid with nothing behind
        // it. Play, Stop and StopAll must still run through, and StopAll leaves the leg stopped.
        parts.AddRolePartName("ghost-1", "arm");
        parts.Play("arm", "wave");
        parts.Stop("arm", "wave");
        parts.StopAll();
        Assert.False(Component<IAnimationComponent>(host, "Leg").IsPlaying);
        host.DestroyAll();
    }

    [Fact]
    public void RolePartGroupEditedInInspectorPlaysAllItsParts()
    {
        var host = LoadScene("roleparts.json");
        var wrapper = host.Wrappers.Find(w => w.GetType().Name == "AgentComponent_RolePartsComponent");
        var property = wrapper.GetType().GetProperty("RolePartsProperty");
        string saved = (string)property.GetValue(wrapper);
        // Renames the group body to upper in the saved text and writes it back; upper must then
        // still hold the leg.
        property.SetValue(wrapper, saved.Replace("\"body\",\"RolePartItem\"", "\"upper\",\"RolePartItem\""));
        Component<IRolePartsComponent>(host, "Robot").Play("upper", "wave");
        Assert.True(Component<IAnimationComponent>(host, "Leg").IsAnimationClipPlay("wave"));
        host.DestroyAll();
    }

    [Fact]
    public void EmptyRolePartGroupSavesAndLoadsAsEmpty()
    {
        var host = LoadScene("roleparts.json");
        var parts = Component<IRolePartsComponent>(host, "Robot");
        parts.AddRolePartGroup("empty");
        var wrapper = host.Wrappers.Find(w => w.GetType().Name == "AgentComponent_RolePartsComponent");
        var property = wrapper.GetType().GetProperty("RolePartsProperty");
        // Writing the saved text straight back puts the new empty group through a save and a load.
        property.SetValue(wrapper, (string)property.GetValue(wrapper));
        // Playing an empty group finds no part; both lookups give nothing: an empty list, and null
        // for the GameObject.
        parts.Play("empty", "wave");
        Assert.Empty(parts.GetRolePartAgentsByRolePartsGroup("empty"));
        Assert.Null(new PelmeLix.BluePrintBehavior.SRBPRolePartBehavior().GetRolePartGameObject(host.Objects["Robot"], "empty"));
        host.DestroyAll();
    }
}
