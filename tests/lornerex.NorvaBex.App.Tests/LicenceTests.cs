/*
 * Holds AppFixture, which all test classes in the bbApp collection share, and a licence test. The
 * fixture points HOME at an empty temp folder and initializes bbApp once with a manifest naming
 * this test assembly. Its Dispose removes the app's data folders and that home. The test writes an
 * encrypted offline-token file for this installation and checks that loading it is refused and
 * leaves the program unlicensed.
 */
using System.Text.Json;
using lornerex.App;
using lornerex.App.Server.Licensing.API;
using lornerex.NorvaBex.App.Services;
using NorvaBex.Licensing;
using Xunit;

namespace lornerex.NorvaBex.App.Tests;

/// <summary>
/// Initialises bbApp once for the process (licensing on, an API key set), with its data in folders
/// of its own, for a new user: HOME is an empty folder of its own (no Documents folder).
/// </summary>
public sealed class AppFixture : IDisposable
{
    /// <summary>
    /// A new Guid per run keeps the app's data folders apart from those of any other run.
    /// </summary>
    private readonly string folder = "lornerex-norvabex-app-tests-" + Guid.NewGuid().ToString("N");
    private readonly string home = Path.Combine(Path.GetTempPath(), "lornerex-norvabex-app-tests-home-" + Guid.NewGuid().ToString("N"));

    public AppFixture()
    {
        Directory.CreateDirectory(home);
        // HOME is set before Initialize, so the app sees the empty home from its first call.
        Environment.SetEnvironmentVariable("HOME", home);
        var manifest = new bbAppManifest
        {
            App = new bbAppManifest_App { ID = "lornerex-norvabex-app-tests", Name = "Tests", Folder = folder, Type = bbAppType.Desktop, Language = "de" },
            Assemblies = { typeof(AppFixture) },
            Server = new bbAppManifest_Server { ApiKey = "test-api-key" }
        };
        bbApp.Initialize(manifest, new[] { "--mode", "test" });
    }

    public void Dispose()
    {
        // Both the app's DataPath and the folder named after the manifest's Folder under
        // LocalApplicationData are removed when present.
        foreach (var root in new[] { bbApp.AppInfo.DataPath, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), folder) })
            if (Directory.Exists(root)) Directory.Delete(root, true);
        Directory.Delete(home, true);
    }
}

/// <summary>
/// Every class marked [Collection("bbApp")] shares one AppFixture, and xUnit runs those classes one
/// after another rather than in parallel.
/// </summary>
[CollectionDefinition("bbApp")]
public class AppCollection : ICollectionFixture<AppFixture> { }

[Collection("bbApp")]
public class LicenceTests
{
    public LicenceTests(AppFixture app) { }

    [Fact]
    public void ALicenceFileForThisInstallationWithoutAValidSignatureIsRefusedAndLeavesTheProgramUnlicensed()
    {
        // The start hook of the licence check (the manifest's Server.Licensing is on by default).
        LicenseInfo.Initialize();
        // Initialize must have produced an InstanceId, since the token below is keyed and labelled
        // with it.
        Assert.False(string.IsNullOrEmpty(LicenseManager.InstanceId));

        // The token's fields match this installation: InstanceId, the app's ID, the same licence
        // number, and credit and expiry a year ahead. Its Signature is a new empty array.
        var tokens = new OfflineTokens
        {
            LicenseNumber = "123456",
            AuthKey = "654321",
            Tokens =
            {
                [LicenseManager.InstanceId] = new GetToken_Response
                {
                    Token = new Token
                    {
                        InstanceID = LicenseManager.InstanceId,
                        AppID = bbApp.AppInfo.ID,
                        LicenseNumber = "123456",
                        UtcCredit = DateTime.UtcNow.AddYears(1),
                        UtcExpiry = DateTime.UtcNow.AddYears(1),
                        UtcLicenseCredit = DateTime.UtcNow.AddYears(1),
                        MaxMachines = 1,
                        MaxTokens = 1
                    },
                    Signature = new byte[64]
                }
            }
        };
        string file = Path.Combine(bbApp.AppInfo.DataPath, "licence.json");
        // The serialized tokens are encrypted with LicenseManager.ApiKey and written into the
        // app's own data folder.
        File.WriteAllText(file, LicenseCrypto.Encrypt(JsonSerializer.Serialize(tokens), LicenseManager.ApiKey));

        // The licence dialog's "load licence file".
        var error = Assert.ThrowsAny<Exception>(() => 쯒.쯎.쯪(file));

        Assert.Contains("No valid token", error.Message);
        Assert.False(LicenseInfo.IsLicensed);
        // The parameterless call is expected to return false once the file has been refused.
        Assert.False(쯒.쯎.쯪());
    }
}
