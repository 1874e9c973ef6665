using lornerex.App.Localization;
using Xunit;

namespace lornerex.App.Tests;

/// <summary>Initialises bbApp once for the process, with its data in a folder of its own.</summary>
public sealed class AppFixture : IDisposable
{
    public string DataPath { get; }

    public AppFixture()
    {
        var manifest = new bbAppManifest
        {
            App = new bbAppManifest_App { ID = "lornerex-app-tests", Name = "Tests", Folder = "lornerex-app-tests-" + Guid.NewGuid().ToString("N"), Type = bbAppType.Desktop, Language = "cs" },
            Assemblies = { typeof(AppFixture) }
        };
        bbApp.Initialize(manifest, new[] { "--mode", "test" });
        DataPath = bbApp.AppInfo.DataPath;
    }

    public void Dispose()
    {
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }
}

[CollectionDefinition("bbApp")]
public class AppCollection : ICollectionFixture<AppFixture> { }

[Collection("bbApp")]
public class LocalizationTests
{
    private static readonly bbLoc LOC_Greeting = new bbLoc("tests.greeting", "Dobrý den, #1!", bbLocalizationPriority.Low, "test text");
    private static readonly bbLoc LOC_Untranslated = new bbLoc("tests.untranslated", "Jen česky", bbLocalizationPriority.Low, "test text");

    public LocalizationTests(AppFixture app) { }

    [Fact]
    public void TextFallsBackToItsDefaultUntilALanguagePackHoldsIt()
    {
        Assert.Equal("cs", bbApp.Loc.CurrentLanguage);
        Assert.Equal("Jen česky", (string)LOC_Untranslated);
        Assert.Equal("Dobrý den, Eva!", LOC_Greeting.GetText(null, [bbLocParam.Text("Eva")]));

        // A German pack with one of the two keys: that key is translated, the other keeps its default.
        bbApp.Loc.SetText("de", "tests.greeting", "Guten Tag, #1!");
        Assert.Equal("Guten Tag, Eva!", LOC_Greeting.GetText("de", [bbLocParam.Text("Eva")]));
        Assert.Equal("Jen česky", LOC_Untranslated.GetText("de"));

        // The pack was stored, so a fresh read of the language finds it again.
        Assert.True(File.Exists(Path.Combine(bbApp.AppInfo.DataPath, "loc", "de.json")));
        bbApp.Loc.ReloadLanguage("de");
        Assert.Equal("Guten Tag, Eva!", LOC_Greeting.GetText("de", [bbLocParam.Text("Eva")]));

        // A text given per language (no key): the language asked for, else the original language.
        var comments = new bbLoc { cs = "Komentáře", en = "Comments" };
        Assert.Equal("Comments", comments.GetText("en"));
        Assert.Equal("Komentáře", comments.GetText("de"));
    }

    [Fact]
    public void ManifestAssembliesAndArgumentsAreRegistered()
    {
        Assert.Contains(typeof(AppFixture).Assembly, bbApp.Assemblies.GetItems());
        Assert.Equal("test", bbApp.AppParams.AsString("mode"));
    }
}
