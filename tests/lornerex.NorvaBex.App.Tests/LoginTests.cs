using System.Reflection;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using Xunit;

namespace lornerex.NorvaBex.App.Tests;

/// <summary>The login job as the login window runs it: the local core, the session, the main shell.</summary>
[Collection("bbApp")]
public class LoginTests
{
    public LoginTests(AppFixture app) { }

    /// <summary>The login window, one per process as in the program (its start check arms once).</summary>
    private static readonly Lazy<winLogin> window = new(() => new winLogin());

    /// <summary>The window's own login (what its login button runs once the fields are filled in).</summary>
    private static Task Login(string company, string user, string password) =>
        (Task)typeof(winLogin).GetMethod("Login", BindingFlags.Instance | BindingFlags.NonPublic)!
            .Invoke(window.Value, new object[] { company, user, password })!;

    [Fact]
    public async Task ANewCompanyAndUserAreCreatedAndTheUserLogsInAgain()
    {
        string company = "company-" + Guid.NewGuid().ToString("N");
        await Login(company, "anna", "secret1");
        Assert.Equal("anna", Session.User);
        Assert.False(string.IsNullOrEmpty(ShellCore.AppState.AccessToken));
        Assert.Contains(uiEngine.Root.Children.GetCopy(), c => c is Core.coUebersicht);

        await Login(company, "anna", "secret1");
    }

    [Fact]
    public async Task AFileImportedAfterTheLoginIsArchivedInTheDocumentsFolderOfTheUsersHome()
    {
        // The fixture's HOME is new: the program makes its documents folder.
        string archive = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.DoNotVerify), "NORVABEX");
        await Login("company-" + Guid.NewGuid().ToString("N"), "anna", "secret1");

        // What the import page does with a card read in a reader.
        await ShellCore.AppState.Api.FileSave(new API_FileSave_Request { Token = ShellCore.AppState.AccessToken, Data = new FileData("driver.ddd", Core.Tests.CardFiles.DriverCardFile(false)) });
        await ShellCore.AppState.Api.FileSaveFinalize(new API_FileSaveFinalize_Request { Token = ShellCore.AppState.AccessToken });
        for (int i = 0; i < 450 && !(Directory.Exists(archive) && Directory.EnumerateFiles(archive, "*", SearchOption.AllDirectories).Any()); i++)
            await Task.Delay(100);

        Assert.True(Directory.Exists(archive), archive);
        Assert.Single(Directory.GetFiles(archive, "*", SearchOption.AllDirectories));
    }
}
