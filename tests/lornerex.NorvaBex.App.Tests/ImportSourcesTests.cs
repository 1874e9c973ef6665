using lornerex.App;
using lornerex.NorvaBex.App.Services;
using Xunit;

namespace lornerex.NorvaBex.App.Tests;

/// <summary>The import page's list of sources (folders, SFTP), kept in a setting.</summary>
[Collection("bbApp")]
public class ImportSourcesTests
{
    public ImportSourcesTests(AppFixture app) { }

    [Fact]
    public async Task AStoredListThatDoesNotParseReadsAsEmptyAndSourcesAreAddedReplacedByTheirGuidAndRemoved()
    {
        // The store's setting (read the first time here) holds text that is not a list.
        await new bbSetting<string>(a.nj.쯪쮶(), "").SetValueAsync("{ not a list");
        Assert.Empty(await ImportListStore.LoadAsync());

        var folder = new ImportItem { Name = "Folder", Path = "/tmp/in" };
        await ImportListStore.UpsertAsync(folder);
        await ImportListStore.UpsertAsync(new ImportItem { Name = "Server", SftpServer = "127.0.0.1" });
        await ImportListStore.UpsertAsync(new ImportItem { GUID = folder.GUID, Name = "Renamed", Path = "/tmp/in" });

        var items = await ImportListStore.LoadAsync();
        Assert.Equal(2, items.Count);
        Assert.Equal("Renamed", (await ImportListStore.FindAsync(folder.GUID)).Name);

        await ImportListStore.RemoveAsync(folder.GUID);
        Assert.Null(await ImportListStore.FindAsync(folder.GUID));
        Assert.Single(await ImportListStore.LoadAsync());
    }
}
