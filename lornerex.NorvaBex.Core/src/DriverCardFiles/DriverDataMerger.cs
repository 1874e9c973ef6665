using System.Threading.Tasks;
using lornerex.MishmashDB;
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Interface;

namespace DriverCardFiles
{
    /// <summary>
    /// Builds a driver's data from a driver card file, as the readable import worker
    /// (lornerex.NorvaBex.Core.ExportWorker) calls it: the stored data is loaded (or started empty)
    /// and the card's activities are taken into it by 돛.DriverCardData; saving is left to the caller.
    /// </summary>
    internal static class DriverDataMerger
    {
        public static async Task MergeAsync(API_DATABASE database, mmConnection connection, Driver driver, lornerex.NorvaBex.Cards.bbCardFileGen1 file)
        {
            driver.DriverData = await database.DriverLoadData(connection, driver.Identity) ?? new DriverData();
            string fullCardNumber = file.GetInformations().CardIdentification.ToFullCardNumber();
            global::돛.DriverCardData.Merge(driver.DriverData, file.Card, fullCardNumber, file.GetDownloadPeriod());
        }
    }
}
