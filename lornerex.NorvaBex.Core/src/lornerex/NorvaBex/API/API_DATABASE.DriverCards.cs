using lornerex.App.Log;
using lornerex.MishmashDB;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.API;

/// <summary>
/// Manages database interactions for driver card entities using the Mishmash DB framework.
/// Provides methods to load, save, and query driver card information from the database.
/// </summary>
public partial class API_DATABASE
{
    /*
     * DRIVER CARD METHODS
     */

    /// <summary>
    /// Loads the metadata of a driver card from the database.
    /// </summary>
    /// <param name="mmConnection">The database connection to use for the query.</param>
    /// <param name="String_MasterCachePath">The path to the master cache in the database.</param>
    /// <param name="String_DriverCardID">The ID of the driver card record to load.</param>
    /// <returns>The loaded driver card with metadata, or null if not found.</returns>
    public async Task<DriverCard>
        DriverCard_LoadName(mmConnection mmConnection, string String_MasterCachePath, string String_DriverCardID)
    {
        // Paths are built as "<cache path>/<master cache path>/..." for every loader in this
        // class, so String_MasterCachePath selects the driver's folder and must not carry leading
        // or trailing slashes if a single separator is expected.
        var DriverCard    = await mmDB.LoadAsync<DriverCard>(mmConnection, $"{this.String_CachePath}/{String_MasterCachePath}/DriverCard", String_DriverCardID, mmLoadOptions.MetadataOnly);
        return(DriverCard);
    }

    /// <summary>
    /// Loads a specific driver card download record by ID.
    /// </summary>
    /// <param name="mmConnection">The database connection to use for the query.</param>
    /// <param name="String_MasterCachePath">The path to the master cache in the database.</param>
    /// <param name="String_DownloadID">The ID of the download record to load.</param>
    /// <param name="String_Name">The name of the record to load within the download.</param>
    /// <returns>The loaded driver card download with complete data, or null if not found.</returns>
    public async Task<DriverCard_Download>
        DriverCard_Download_LoadName(mmConnection mmConnection, string String_MasterCachePath, string String_DownloadID, string String_Name)
    {
        // Each download is stored in its own subfolder named by String_DownloadID, and String_Name
        // picks the record inside it.
        var DriverCard    = await mmDB.LoadAsync<DriverCard_Download>(
            mmConnection, $"{this.String_CachePath}/{String_MasterCachePath}/DriverCard/Download/{String_DownloadID}", String_Name, mmLoadOptions.Complete);
        return(DriverCard);
    }

    /// <summary>
    /// Loads all donwnloads of a driver card from the database.
    /// </summary>
    /// <param name="mmConnection">The database connection to use for the query.</param>
    /// <param name="String_MasterCachePath">The path to the master cache in the database.</param>
    /// <returns>A list of driver cards with complete data, or an empty list if none found.</returns>
    public async Task<List<DriverCard>> DriverCard_LoadComplete(mmConnection mmConnection, string String_MasterCachePath)
    {
        // Every record in the Download folder is loaded with complete data; the cost grows with
        // the number of downloads for this driver.
        var mmQuery         = new mmQuery().From($"{this.String_CachePath}/{String_MasterCachePath}/DriverCard/Download");
        var DriverCard_List = await mmDB.LoadAsync<DriverCard>(mmConnection, mmQuery, mmLoadOptions.Complete);
        return(DriverCard_List);
    }

    /// <summary>
    /// Loads all donwnloads of a driver card from the database.
    /// </summary>
    /// <param name="mmConnection">The database connection to use for the query.</param>
    /// <param name="String_MasterCachePath">The path to the master cache in the database.</param>
    /// <returns>A list of driver cards with metadata only, suitable for listing operations.</returns>
    public async Task<List<DriverCard>> DriverCardDownload_LoadList(mmConnection mmConnection, string String_MasterCachePath)
    {
        var dir             = $"{this.String_CachePath}/{String_MasterCachePath}/DriverCard/Download";
        var mmQuery         = new mmQuery().From(dir);
        var LoadOptions     = mmLoadOptions.MetadataOnly.WithFolders(["*/**"]);
        var DriverCard_List = await mmDB.LoadAsync<DriverCard>(mmConnection, mmQuery, LoadOptions);

        return(DriverCard_List);
    }

    /// <summary>
    /// Loads driver card evaluations from the database.
    /// </summary>
    /// <param name="mmConnection">The database connection to use for the query.</param>
    /// <param name="String_MasterCachePath">The path to the master cache in the database.</param>
    /// <returns>A list of driver cards with metadata only.</returns>
    public async Task<List<DriverCard>> DriverCard_LoadEvaluations(mmConnection mmConnection, string String_MasterCachePath)
    {
        // The query targets the Download folder, the same one used by DriverCard_LoadComplete and
        // DriverCardDownload_LoadList; only the load options differ.
        var Query           = mmQuery.Builder().From($"{this.String_CachePath}/{String_MasterCachePath}/DriverCard/Download");
        var DriverCard_List = await mmDB.LoadAsync<DriverCard>(mmConnection, Query, mmLoadOptions.MetadataOnly);
        return(DriverCard_List);
    }


    /*
     * DRIVER METHODS
     */

    /// <summary>
    /// Loads data about a driver from the database.
    /// </summary>
    /// <param name="mmConnection">The database connection to use for the query.</param>
    /// <param name="String_MasterCachePath">The path to the master cache in the database.</param>
    /// <returns>The driver data, or null if not found.</returns>
    public async Task<DriverData>
        Driver_LoadData(mmConnection mmConnection, string String_MasterCachePath)
    {
        // Driver details live directly in the driver's cache folder under the fixed name "About",
        // not in a subfolder.
        var DriverCard    = await mmDB.LoadAsync<DriverData>(
            mmConnection, $"{this.String_CachePath}/{String_MasterCachePath}", "About", mmLoadOptions.Complete);
        return(DriverCard);
    }


    /*
     * DATASOURCE METHODS
     */

    /// <summary>
    /// Loads a specific data source by ID from the database.
    /// </summary>
    /// <param name="mmConnection">The database connection to use for the query.</param>
    /// <param name="String_MasterCachePath">The path to the master cache in the database.</param>
    /// <param name="String_DataSourceID">The ID of the data source to load.</param>
    /// <returns>The loaded data source with complete data, or a new empty data source if not found.</returns>
    public async Task<DriverDataSource>
        DataSource_LoadName(mmConnection mmConnection, string String_MasterCachePath, string String_DataSourceID)
    {
        var DriverDataSource    = await mmDB.LoadAsync<DriverDataSource>(
            mmConnection, $"{this.String_CachePath}/{String_MasterCachePath}/DataSource", String_DataSourceID, mmLoadOptions.Complete);
        // Unlike the other single-record loaders, a missing data source never yields null here;
        // callers always get an object, so a default-constructed instance is what stands for "not
        // found".
        if (DriverDataSource == null)
        {
            DriverDataSource    = new DriverDataSource();
        }
        return(DriverDataSource);
    }

    /// <summary>
    /// Loads a specific data source by ID from the database, including its blobs and subfolders.
    /// </summary>
    /// <param name="mmConnection">The database connection to use for the query.</param>
    /// <param name="String_MasterCachePath">The path to the master cache in the database.</param>
    /// <param name="String_DataSourceID">The ID of the data source to load.</param>
    /// <returns>The loaded data source, or null if not found.</returns>
    public async Task<DriverDataSource>
        DataSource_LoadWithBlobs(mmConnection mmConnection, string String_MasterCachePath, string String_DataSourceID)
    {
        var LoadOptions         = mmLoadOptions.Builder().WithBlobs(true).WithFolders(["*/**"]);
        var DriverDataSource    = await mmDB.LoadAsync<DriverDataSource>(
            mmConnection, $"{this.String_CachePath}/{String_MasterCachePath}/DataSource", String_DataSourceID, LoadOptions);
        return(DriverDataSource);
    }

    /// <summary>
    /// Loads all data sources for a driver card from the database.
    /// </summary>
    /// <param name="mmConnection">The database connection to use for the query.</param>
    /// <param name="String_MasterCachePath">The path to the master cache in the database.</param>
    /// <returns>A list of data sources with complete data.</returns>
    public async Task<List<DriverDataSource>>
        DataSource_LoadComplete(mmConnection mmConnection, string String_MasterCachePath)
    {
        var LoadOptions        = mmLoadOptions.Builder().WithBlobs(true).WithFolders(["*/**"]);
        // Every data source folder is loaded with blobs and all nested folders, so this is the
        // heaviest of the data source loaders.
        var mmQuery            = new mmQuery().From($"{this.String_CachePath}/{String_MasterCachePath}/DataSource");
        var DriverDataSource_List = await mmDB.LoadAsync<DriverDataSource>(mmConnection, mmQuery, LoadOptions);
        return(DriverDataSource_List);
    }


    /*
     * EVALUATION METHODS
     */

    /// <summary>
    /// Loads a specific driver card evaluation from the database.
    /// </summary>
    /// <param name="mmConnection">The database connection to use for the query.</param>
    /// <param name="String_MasterCachePath">The path to the master cache in the database.</param>
    /// <returns>The loaded driver card evaluation, or null if not found.</returns>
    public async Task<DriverEvaluation>
        DriverCard_Evaluation_LoadName(mmConnection mmConnection, string String_MasterCachePath)
    {
        // The evaluation sits in the same folder as the driver details ("About" of Driver_LoadData),
        // under its own fixed identity "Evaluation".
        var DriverEvaluation    = await mmDB.LoadAsync<DriverEvaluation>(
            mmConnection, $"{this.String_CachePath}/{String_MasterCachePath}", "Evaluation", mmLoadOptions.Complete);
        return(DriverEvaluation);
    }

    /// <summary>
    /// Loads the context for driver card evaluations from the database.
    /// </summary>
    /// <param name="mmConnection">The database connection to use for the query.</param>
    /// <param name="String_MasterCachePath">The path to the master cache in the database.</param>
    /// <returns>The driver card evaluation context, or null if not found.</returns>
    public async Task<DriverEvaluationContext>
        DriverCard_Evaluation_LoadContext(mmConnection mmConnection, string String_MasterCachePath)
    {
        var LoadOptions       = mmLoadOptions.MetadataOnly.WithFolders(["Context/*"]);
        var DriverEvaluDriverCard    = await mmDB.LoadAsync<DriverEvaluationContext>(mmConnection, $"{this.String_CachePath}/{String_MasterCachePath}", "Context", LoadOptions);
        return(DriverEvaluDriverCard);
    }


    /*
     * DOCUMENT METHODS
     */

    /// <summary>
    /// Loads all documents for a driver card from the database.
    /// </summary>
    /// <param name="mmConnection">The database connection to use for the query.</param>
    /// <param name="String_MasterCachePath">The path to the master cache in the database.</param>
    /// <returns>A list of document references with complete data.</returns>
    public async Task<List<DriverDocument>>
        DriverCard_Document_LoadComplete(mmConnection mmConnection, string String_MasterCachePath)
    {
        // Documents are kept under DriverCard/Document, separate from the downloads in
        // DriverCard/Download.
        var mmQuery            = new mmQuery().From($"{this.String_CachePath}/{String_MasterCachePath}/DriverCard/Document");
        var DriverDocImage_List = await mmDB.LoadAsync<DriverDocument>(mmConnection, mmQuery, mmLoadOptions.Complete);
        return(DriverDocImage_List);
    }
}
