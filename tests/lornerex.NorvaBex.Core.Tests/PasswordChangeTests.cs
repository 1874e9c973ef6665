/*
 * Logs in with EnableCreateCompany to create the company and user, then changes the password with
 * UserSave. It then opens a second core over the same folder, so the logins are checked against
 * what was stored there. The old password must throw and the new one must yield a token.
 */
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Interface;
using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

/// <summary>The settings' password change (UserSave with a password): the new password logs in, the old one is refused.</summary>
public class PasswordChangeTests : CoreFolderTest
{
    [Fact]
    public async Task AChangedPasswordLogsIn_TheOldOneIsRefused()
    {
        var core = await API_WELMERIO_CORE.CreateAsync(folder);
        var token = (await core.Login(new API_Login_Request { CompanyID = "ACME", User = "anna", Password = "secret", EnableCreateCompany = true })).Token;
        await core.UserSave(new API_UserSave_Request { Token = token, FullName = "Anna", Password = "changed" });

        var second = await API_WELMERIO_CORE.CreateAsync(folder);
        // Any exception type counts as the refusal.
        await Assert.ThrowsAnyAsync<Exception>(() => second.Login(new API_Login_Request { CompanyID = "ACME", User = "anna", Password = "secret", EnableCreateCompany = true }));
        Assert.False(string.IsNullOrEmpty((await second.Login(new API_Login_Request { CompanyID = "ACME", User = "anna", Password = "changed", EnableCreateCompany = true })).Token));
    }
}
