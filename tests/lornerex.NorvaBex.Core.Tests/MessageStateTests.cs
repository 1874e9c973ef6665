using lornerex.MishmashDB;
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Interface;
using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

/// <summary>
/// A message's handling set through the core (MessageSetState) is counted in the driver's
/// evaluation overview: the core files the evaluation in its older evaluation table and gives the
/// messages their stored handlings before the overview is saved.
/// </summary>
public class MessageStateTests : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), "core-msgstate-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        try { Directory.Delete(folder, true); } catch (IOException) { }
    }

    private static DriverEvaluation EvaluationWithError(string messageIdentity) => new()
    {
        Time = new DateTime(2024, 3, 1, 0, 0, 0, DateTimeKind.Utc),
        State = DriverEvaluationState.UpToDate,
        RegulationEvaluations =
        {
            new DriverRegulationEvaluation
            {
                Identity = "561",
                Messages = { new Message { Identity = messageIdentity, Type = MessageType.Error, TimeBegin = new DateTime(2024, 2, 1), TimeEnd = new DateTime(2024, 2, 2) } }
            }
        }
    };

    [Fact]
    public async Task SolvedMessageIsCountedInTheDriversOverview()
    {
        var core = new API_WELMERIO_CORE();
        var db = await core.덷(folder, "ACME", "anna", "secret", true, false, null, null);
        var company = await 돛.돝.Create(core, "ACME", "anna", "secret", false, null);
        try
        {
            using (var con = await db.OpenConnectionAsync())
            {
                await con.BeginTransactionAsync();
                foreach (var id in new[] { "D1", "D2" })
                {
                    await db.DriverSaveAsync(con, new Driver { Identity = id }, mmSaveOptions.Upsert);
                    await db.DriverSaveEvaluationComplete(con, id, EvaluationWithError("M1"));
                }
                await con.CommitAsync();
            }

            // Both drivers' evaluations go through the core's evaluation table.
            await company.SetMessageState(new API_MessageSetState_Request { DriverIdentity = "D1", MessageIdentities = { "M1" }, State = MessageState.Solved });
            await company.SetMessageState(new API_MessageSetState_Request { DriverIdentity = "D2", MessageIdentities = { "M1" }, State = MessageState.InProgress });

            using (var con = await db.OpenConnectionAsync())
            {
                var d1 = await db.DriverLoadEvaluationOverview(con, "D1");
                var d2 = await db.DriverLoadEvaluationOverview(con, "D2");
                Assert.Equal((0, 0, 1), (d1.ErrorsActive, d1.ErrorsInprogress, d1.ErrorsSolved));
                Assert.Equal((0, 1, 0), (d2.ErrorsActive, d2.ErrorsInprogress, d2.ErrorsSolved));
            }
        }
        finally
        {
            company.돇();
        }
    }
}
