using lornerex.MishmashDB;
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Interface;
using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

/// <summary>
/// The company login the core's login rests on (API_DATABASE.FROM_COMPANY_LOGIN over the MishmashDB
/// store): a first login creates company and user, a wrong password is refused.
/// </summary>
public class CompanyLoginTests : CoreFolderTest
{
    [Fact]
    public async Task FirstLoginCreatesCompanyAndUser_WrongPasswordIsRefused()
    {
        Directory.CreateDirectory(folder);
        var db = await mmDB_SQLite.CreateAsync(Path.Combine(folder, "core.db"), "core");

        var api = await API_DATABASE.FROM_COMPANY_LOGIN(db, "ACME", "anna", "secret", enableCreateCompany: true);

        using (var con = await api.OpenConnectionAsync())
        {
            Assert.Equal("ACME", (await api.CompanyLoad(con, "ACME")).Identity);
            Assert.Equal("anna", (await api.UserLoad(con, "anna")).Identity);
        }

        await API_DATABASE.FROM_COMPANY_LOGIN(db, "ACME", "anna", "secret");
        await Assert.ThrowsAnyAsync<Exception>(() => API_DATABASE.FROM_COMPANY_LOGIN(db, "ACME", "anna", "wrong", enableCreateCompany: true));
        await Assert.ThrowsAnyAsync<Exception>(() => API_DATABASE.FROM_COMPANY_LOGIN(db, "OTHER", "anna", "secret"));
    }
}
