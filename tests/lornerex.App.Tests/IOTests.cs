/*
 * Tests for the I/O helpers. They cover storage paths whose names contain ':' and '~', a line
 * round-trip on a memory stream, named parameters followed by a trailing space, and a big-endian
 * read that leaves its input unchanged.
 */
using System.Text;
using lornerex.App.IO;
using lornerex.App.Storage;
using lornerex.App.Text;
using Xunit;

namespace lornerex.App.Tests;

[Collection("bbApp")]
public class IOTests
{
    public IOTests(AppFixture app) { }

    [Fact]
    public void ListedFoldersAndFilesCanBeReadBackByTheirPaths()
    {
        var storage = bbApp.Storage;
        var root = new bbPath("io-tests");
        // Names with ':' and '~' must come back as written when listed, and the listed paths must
        // read the same bytes.
        storage.Write(new bbPath("io-tests", "a:b", "x~1.txt"), new byte[] { 1, 2 });

        var dir = Assert.Single(storage.ListDirectories(root));
        Assert.Equal("a:b", dir.Name);
        var file = Assert.Single(storage.ListFiles(dir.Path));
        Assert.Equal("x~1.txt", file.Name);
        Assert.Equal(new byte[] { 1, 2 }, storage.Read(file.Path));
        // Removes the whole test tree from the shared app storage.
        storage.Delete(root);
    }

    [Fact]
    public void LinesAreWrittenAndReadOnAMemoryStream()
    {
        var stream = new MemoryStream();
        var io = new bbBitIO(stream);
        io.WriteLine(Encoding.ASCII, "first");
        // Rewinds so the read starts at the written line.
        stream.Position = 0;
        Assert.Equal("first", io.ReadLine(Encoding.ASCII));
    }

    [Fact]
    public void NamedParamsFollowedByASpaceAreRead()
    {
        var values = new bbScript("a=1 b=\"two\" ").ReadNamedParams();
        Assert.Equal("1", values.GetValue("a"));
        Assert.Equal("two", values.GetValue("b"));
    }

    [Fact]
    public void ABigEndianNumberIsReadTwiceTheSameAndLeavesItsBytesAsTheyWere()
    {
        var bytes = new byte[] { 1, 2 };
        var converter = new bbBitIOConverter(bbBitIOEndianness.BigEndian);
        // Bytes {1, 2} read big-endian give 1*256 + 2 = 258 (0x0102). Reading twice and then
        // checking the array shows the bytes were not reordered in place.
        Assert.Equal(0x0102, converter.ToInt16(bytes));
        Assert.Equal(0x0102, converter.ToInt16(bytes));
        Assert.Equal(new byte[] { 1, 2 }, bytes);
    }
}
