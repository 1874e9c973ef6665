using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Interface;
using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

/// <summary>
/// The core's login as the login window calls it (API_WELMERIO_CORE.CreateAsync on the database
/// folder, then Login): a new company and user are created with a session, a wrong password is
/// refused both by a new core and by the core already logged in.
/// </summary>
public class CoreLoginTests : CoreFolderTest
{
    [Fact]
    public async Task LoginCreatesCompanyUserAndSession_WrongPasswordIsRefused()
    {
        var core = await API_WELMERIO_CORE.CreateAsync(folder);
        var response = await core.Login(new API_Login_Request { CompanyID = "ACME", User = "anna", Password = "secret", EnableCreateCompany = true });

        Assert.False(string.IsNullOrEmpty(response.Token));
        Assert.Equal("anna", (await core.UserLoad(new API_UserLoad_Request { Token = response.Token })).User.Identity);
        Assert.NotNull((await core.CompanyLoad(new API_CompanyLoad_Request { Token = response.Token })).Company);

        await Assert.ThrowsAnyAsync<Exception>(() => core.Login(new API_Login_Request { CompanyID = "ACME", User = "anna", Password = "wrong", EnableCreateCompany = true }));

        var second = await API_WELMERIO_CORE.CreateAsync(folder);
        await Assert.ThrowsAnyAsync<Exception>(() => second.Login(new API_Login_Request { CompanyID = "ACME", User = "anna", Password = "wrong", EnableCreateCompany = true }));
    }
}
