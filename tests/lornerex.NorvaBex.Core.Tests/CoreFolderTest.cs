using lornerex.App;
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.Core.Tests;

/// <summary>A test of the core on a database folder of its own (removed afterwards), with bbApp initialised once for the process.</summary>
public abstract class CoreFolderTest : IDisposable
{
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "core-tests-" + Guid.NewGuid().ToString("N"));

    protected CoreFolderTest()
    {
        lock (typeof(bbApp))
        {
            if (!bbApp.IsInitialized)
            {
                bbApp.Initialize(new bbAppManifest
                {
                    App = new bbAppManifest_App { ID = "lornerex-norvabex-core-tests", Name = "Tests", Folder = "lornerex-norvabex-core-tests-" + Guid.NewGuid().ToString("N"), Type = bbAppType.Desktop, Language = "de" },
                });
            }
        }
        Directory.CreateDirectory(folder);
    }

    /// <summary>A core started on the folder's database and anna of ACME logged in (the company made at the first login).</summary>
    protected async Task<(API_WELMERIO_CORE Core, string Token)> LoginAsync()
    {
        var core = await API_WELMERIO_CORE.CreateAsync(folder);
        return (core, (await core.Login(new API_Login_Request { CompanyID = "ACME", User = "anna", Password = "secret", EnableCreateCompany = true })).Token);
    }

    public void Dispose()
    {
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        try { Directory.Delete(folder, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
    }
}
