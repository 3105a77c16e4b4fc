using System.IO;
using System.Linq;
using LitJson;
using PelmeLix;
using UnityEngine;
using Xunit;

public class UtilTests
{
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
        string relative = PropertyTemplate.Ins.GetRelativePath(saved);
        Assert.Equal("AirWallComponent", relative);
        PropertyTemplate.Ins.WriteDataToJson(json, "wall", relative);

        var loaded = new AirWallComponentProperty();
        loaded.DeSerialize(PropertyTemplate.Ins.ReadDataFromJson("wall", relative));
        Assert.Equal(new Vector3(4, 2, 1), loaded.AirWallData.Size);
        Assert.Equal(new Vector3(1, 0, -2), loaded.AirWallData.LocalPosition);
        Assert.Throws<FileNotFoundException>(() => PropertyTemplate.Ins.ReadDataFromJson("missing", relative));
    }
}
