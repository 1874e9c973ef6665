using DesktopCore;
using lornerex.NorvaBex.API.Interface;
using Xunit;

namespace lornerex.NorvaBex.App.Tests;

/// <summary>The evaluation page's file: an anonymized export opens again, compressed and password-protected.</summary>
public class EvaluationFileTests
{
    [Fact]
    public async Task AnAnonymizedProtectedExportOpensAgainOnlyWithItsPassword()
    {
        DateTime begin = new(2024, 3, 1, 0, 0, 0, DateTimeKind.Utc), end = new(2024, 3, 8, 0, 0, 0, DateTimeKind.Utc);
        var driver = new Driver { Identity = "D1", PersonalInformation = new PersonalInformation { Email = "driver@example.org" } };

        DriverEvaluationExport export = EvaluationFile.Create(driver, begin, end, details: false, anonymize: true);
        byte[] file = EvaluationFile.Protect(await EvaluationFile.Save(export, compress: true, protect: false), "secret");

        Assert.True(EvaluationFile.IsProtected(file));
        DriverEvaluationExport opened = await EvaluationFile.Open(file, "secret");
        Assert.Equal("D1", opened.Driver.Identity);
        Assert.Equal("", opened.Driver.PersonalInformation.Email);
        Assert.Equal((begin, end), (opened.ViewBegin, opened.ViewEnd));
        await Assert.ThrowsAnyAsync<Exception>(() => EvaluationFile.Open(file, "wrong"));
    }
}
