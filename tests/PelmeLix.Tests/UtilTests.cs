/*
 * Tests the utilities for compression and property storage. Text is checked through zip and gzip
 * round trips. Component properties are written to and read from named JSON templates, and the
 * last test checks that numbers keep their fractions under a comma decimal culture and on several
 * platforms. That test changes the culture and Application.platform globally and restores both in
 * a finally block.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using LitJson;
using PelmeLix;
using UnityEngine;
using Xunit;

public class UtilTests
{
    /// <summary>
    /// The text mixes non-ASCII and ASCII characters and repeats 200 times, so it is long enough to
    /// compress.
    /// </summary>
    private static readonly string Text = string.Concat(Enumerable.Repeat("资源蓝图 blueprint 组件 component; ", 200));

    [Fact]
    public void ZipAndGzipGiveTheTextBack()
    {
        string zipped = CompressUtil.Zip(Text);
        Assert.NotEqual(Text, zipped);
        Assert.Equal(Text, CompressUtil.UnZip(zipped));
        Assert.Equal(Text, CompressUtil.ReadGzip(CompressUtil.WriteGzip(Text)));
    }

    [Fact]
    public void PropertyTemplateWritesAndReadsAComponentProperty()
    {
        var saved = new AirWallComponentProperty();
        saved.AirWallData.Size = new Vector3(4, 2, 1);
        saved.AirWallData.LocalPosition = new Vector3(1, 0, -2);
        var json = new JsonData();
        saved.Serialize(json);
        // The template path is derived from the property type: AirWallComponentProperty maps to
        // "AirWallComponent".
        string relative = PropertyTemplate.Ins.GetRelativePath(saved);
        Assert.Equal("AirWallComponent", relative);
        PropertyTemplate.Ins.WriteDataToJson(json, "wall", relative);

        var loaded = new AirWallComponentProperty();
        loaded.DeSerialize(PropertyTemplate.Ins.ReadDataFromJson("wall", relative));
        Assert.Equal(new Vector3(4, 2, 1), loaded.AirWallData.Size);
        Assert.Equal(new Vector3(1, 0, -2), loaded.AirWallData.LocalPosition);
        // Reading a name that was never written throws FileNotFoundException, so templates are
        // stored as files.
        Assert.Throws<FileNotFoundException>(() => PropertyTemplate.Ins.ReadDataFromJson("missing", relative));
    }

    /// <summary>
    /// A minimal property used to check the vector-array helpers in the base class.
    /// </summary>
    private class PathPoints : SRPropertyBase
    {
        public List<Vector3> Points = new List<Vector3>();
        public override void Serialize(JsonData json) => WriteBaseVector3Array(json, "Points", Points);
        public override void DeSerialize(JsonData json) => Points = ReadBaseVector3Array(json, "Points");
    }

    [Fact]
    public void PropertyDataKeepsFractionsInACommaCultureAndReadsOnMacAndLinux()
    {
        CultureInfo culture = CultureInfo.CurrentCulture, comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        // The culture is switched before the save, so both the write and the reads use the comma
        // separator.
        CultureInfo.CurrentCulture = comma;
        try
        {
            var saved = new AirWallComponentProperty();
            saved.AirWallData.Size = new Vector3(4.5f, 2, 0.25f);
            var json = new JsonData();
            saved.Serialize(json);
            PropertyTemplate.Ins.WriteDataToJson(json, "wall-comma", "AirWallComponent");
            foreach (var platform in new[] { RuntimePlatform.OSXEditor, RuntimePlatform.OSXPlayer, RuntimePlatform.LinuxPlayer })
            {
                // The same saved file must read back equal on each platform.
                Application.platform = platform;
                var loaded = new AirWallComponentProperty();
                loaded.DeSerialize(PropertyTemplate.Ins.ReadDataFromJson("wall-comma", "AirWallComponent"));
                Assert.Equal(saved.AirWallData.Size, loaded.AirWallData.Size);
            }
            var path = new PathPoints { Points = { new Vector3(0.5f, 1, -1.25f) } };
            var pathJson = new JsonData();
            path.Serialize(pathJson);
            var reloaded = new PathPoints();
            reloaded.DeSerialize(pathJson);
            Assert.Equal(path.Points, reloaded.Points);
            // Reading keys the JSON doesn't have yields empty arrays rather than throwing.
            Assert.Empty(SRPropertyBase.ReadBaseLongArray(pathJson, "Ids"));
            Assert.Empty(SRPropertyBase.ReadBaseFloatArray(pathJson, "Weights"));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
            // The platform is reset to WindowsPlayer, not to the value it had before the test.
            Application.platform = RuntimePlatform.WindowsPlayer;
        }
    }
}
