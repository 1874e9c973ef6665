using System.Reflection;
using lornerex.App.UI;
using Xunit;

namespace lornerex.NorvaBex.App.Tests;

/// <summary>The login job as the login window runs it: the local core, the session, the main shell.</summary>
[Collection("bbApp")]
public class LoginTests
{
    public LoginTests(AppFixture app) { }

    [Fact]
    public async Task ANewCompanyAndUserAreCreatedAndTheUserLogsInAgain()
    {
        // The window's own login (what its login button runs once the fields are filled in).
        var window = new winLogin();
        Task Login(string company, string user, string password) =>
            (Task)typeof(winLogin).GetMethod("Login", BindingFlags.Instance | BindingFlags.NonPublic)!
                .Invoke(window, new object[] { company, user, password })!;

        string company = "company-" + Guid.NewGuid().ToString("N");
        await Login(company, "anna", "secret1");
        Assert.Equal("anna", Session.User);
        Assert.False(string.IsNullOrEmpty(쯒.AppState.AccessToken));
        Assert.Contains(uiEngine.Root.Children.GetCopy(), c => c is Core.coUebersicht);

        await Login(company, "anna", "secret1");
    }
}
