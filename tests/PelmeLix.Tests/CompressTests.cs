using System.Linq;
using PelmeLix;
using Xunit;

public class CompressTests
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
}
