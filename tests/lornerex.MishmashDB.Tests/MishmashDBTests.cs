/*
 * Tests mmDB_SQLite, a store that keeps objects under folder paths in a SQLite file. It covers
 * creating the file on first open and saving and loading with backslash or slash paths. It also
 * covers how deep a load goes under mmLoadOptions, upsert against full sync, aliased queries,
 * blobs and named locks. Each instance gets its own Guid folder under the temp path and opens the
 * store through OpenAsync, so tests share no data. Dispose clears the SQLite connection pools
 * before deleting that folder.
 */
using lornerex.MishmashDB;
using lornerex.NorvaBex.API.Interface;
using Microsoft.Data.Sqlite;
using Xunit;

namespace lornerex.MishmashDB.Tests;

public sealed class MishmashDBTests : IDisposable
{
	/// <summary>
	/// The store lives in a "data" subfolder; Dispose deletes its parent, the Guid folder, with
	/// everything in it.
	/// </summary>
	private readonly string folder = Path.Combine(Path.GetTempPath(), "mmdb-tests", Guid.NewGuid().ToString("N"), "data");

	public void Dispose()
	{
		// Pooled connections can keep the file open, so they are closed before the delete; an
		// IOException that still occurs is ignored.
		SqliteConnection.ClearAllPools();
		try { Directory.Delete(Path.GetDirectoryName(folder)!, true); } catch (IOException) { }
	}

	private Task<mmDB> OpenAsync() => mmDB_SQLite.CreateAsync(Path.Combine(folder, "store.db"), "company");

	[Fact]
	public async Task Database_is_created_on_first_open_and_keeps_its_data()
	{
		// The folder does not exist yet, so the assertions after the open show that CreateAsync
		// makes both the folder and the file.
		Assert.False(Directory.Exists(folder));

		var db = await OpenAsync();
		Assert.True(File.Exists(Path.Combine(folder, "store.db")));
		// Url is the folder that holds the file, not the file path.
		Assert.Equal(folder, db.Url);
		await using (var con = await db.OpenConnectionAsync())
			await db.SaveAsync(con, @"ACME\Users", true, true);

		// a second open of the same file finds the schema and the data
		var again = await OpenAsync();
		await using (var con = await again.OpenConnectionAsync())
		{
			await again.SaveAsync(con, @"ACME\Users", new CompanyUser { Identity = "anna", FullName = "Anna" });
			// Saving the existing folder again, written with slashes and both flags false, is
			// expected to throw. The load below shows that slashes and backslashes name the same
			// path.
			await Assert.ThrowsAsync<InvalidOperationException>(() => again.SaveAsync(con, "ACME/Users", false, false));
			// In this overload the object's identity is the last path segment, and null options
			// are passed.
			var user = await again.LoadAsync<CompanyUser>(con, "ACME/Users/anna", null);
			Assert.Equal("Anna", user!.FullName);
		}
	}

	[Fact]
	public async Task Save_that_fails_on_an_item_leaves_nothing_of_the_object()
	{
		var db = await OpenAsync();
		await using var con = await db.OpenConnectionAsync();
		// The single document has an empty Identity, which makes the save fail partway through the
		// object.
		var driver = new Driver { Identity = "D-1", Documents = { new DriverDocument { Identity = "" } } };

		// WithAutoCreatePath rules out a missing folder as the cause, so the failure comes from
		// the item.
		await Assert.ThrowsAsync<InvalidOperationException>(() => db.SaveAsync(con, @"ACME\Drivers", driver, mmSaveOptions.Upsert.WithAutoCreatePath()));

		// A null result shows that the driver's own row was removed along with the failed
		// document.
		Assert.Null(await db.LoadAsync<Driver>(con, @"ACME\Drivers", "D-1", mmLoadOptions.Complete));
	}

	[Fact]
	public async Task Company_with_driver_is_saved_and_loaded_back()
	{
		var db = await OpenAsync();
		await using var con = await db.OpenConnectionAsync();

		// An empty path is the root, where the company is stored under its Identity.
		await db.SaveAsync(con, "", new Company { Identity = "ACME", CountryCode = "CZ" });
		var driver = new Driver
		{
			Identity = "D-1",
			TimeZoneID = "Europe/Prague",
			PersonalInformation = new PersonalInformation { FullName = new FullName { FirstName = "Jan", Surname = "Novak" } },
			Documents = { new DriverDocument { Identity = "doc1", Type = DriverDocumentType.Holiday, TimeBegin = new DateTime(2026, 7, 1), TimeEnd = new DateTime(2026, 7, 14) } },
			Evaluation = new DriverEvaluation { EvaluationVersion = 24, Overview = { ErrorsActive = 3 } },
		};
		await db.SaveAsync(con, @"ACME\Drivers", driver);

		var company = await db.LoadAsync<Company>(con, "", "ACME", null);
		Assert.Equal("CZ", company!.CountryCode);

		var loaded = await db.LoadAsync<Driver>(con, @"ACME\Drivers", "D-1", mmLoadOptions.Complete);
		Assert.NotNull(loaded);
		Assert.Equal("Europe/Prague", loaded!.TimeZoneID);
		Assert.Equal("Novak", loaded.PersonalInformation.FullName.Surname);
		var doc = Assert.Single(loaded.Documents);
		Assert.Equal(("doc1", DriverDocumentType.Holiday, new DateTime(2026, 7, 14)), (doc.Identity, doc.Type, doc.TimeEnd));
		Assert.Equal(24, loaded.Evaluation.EvaluationVersion);
		Assert.Equal(3, loaded.Evaluation.Overview.ErrorsActive);

		// metadata only: the driver's own values, none of its folders or objects
		var meta = await db.LoadAsync<Driver>(con, @"ACME\Drivers", "D-1", mmLoadOptions.MetadataOnly);
		// PersonalInformation and its nested FullName still come back, so they count among the
		// driver's own values.
		Assert.Equal("Jan", meta!.PersonalInformation.FullName.FirstName);
		Assert.Empty(meta.Documents);
		Assert.Null(meta.Evaluation);

		// a full sync drops the documents no longer in the list, an upsert keeps them
		loaded.Documents.Clear();
		await db.SaveAsync(con, @"ACME\Drivers", loaded, mmSaveOptions.Upsert);
		// Counting after each save: 1 document after Upsert, then 0 after FullSync.
		Assert.Single((await db.LoadAsync<Driver>(con, @"ACME\Drivers", "D-1", mmLoadOptions.Complete))!.Documents);
		await db.SaveAsync(con, @"ACME\Drivers", loaded, mmSaveOptions.FullSync);
		Assert.Empty((await db.LoadAsync<Driver>(con, @"ACME\Drivers", "D-1", mmLoadOptions.Complete))!.Documents);

		// After the delete, a load by path and identity returns null.
		await db.DeleteAsync(con, @"ACME\Drivers", "D-1");
		Assert.Null(await db.LoadAsync<Driver>(con, @"ACME\Drivers", "D-1", null));
	}

	[Fact]
	public async Task Query_returns_the_objects_that_meet_its_condition()
	{
		var db = await OpenAsync();
		await using var con = await db.OpenConnectionAsync();
		await db.SaveAsync(con, @"ACME\Drivers", new Driver { Identity = "a", TimeZoneID = "UTC" });
		await db.SaveAsync(con, @"ACME\Drivers", new Driver { Identity = "b", TimeZoneID = "Europe/Prague", Archived = true });
		await db.SaveAsync(con, @"ACME\Drivers", new Driver { Identity = "c", TimeZoneID = "Europe/Vienna" });

		// All three come back in the order a, b, c.
		var all = await db.LoadAsync<Driver>(con, new mmQuery().From(@"ACME\Drivers"), null);
		Assert.Equal(new[] { "a", "b", "c" }, all.Select(d => d.Identity));

		// "*d" binds alias d to each object under the folder. Driver a fails the prefix (UTC), b
		// is archived, and only c passes both conditions.
		var active = await db.LoadAsync<Driver>(con, mmQuery.Builder().From(@"ACME\Drivers\*d").AndEquals("d.Archived", false).AndStartsWith("d.TimeZoneID", "Europe/"), null);
		Assert.Equal("c", Assert.Single(active).Identity);

		// The OrEquals joins the second condition as an alternative: a matches on Identity, b on
		// Archived, and c on neither.
		var either = await db.LoadAsync<Driver>(con, new mmQuery().From(@"ACME\Drivers\*d").AndEquals("d.Identity", "a").OrEquals("d.Archived", true), null);
		Assert.Equal(new[] { "a", "b" }, either.Select(d => d.Identity));

		// Alias x is never declared in From, so ValidateAliases throws without touching the
		// database.
		Assert.Throws<InvalidOperationException>(() => new mmQuery().From(@"ACME\Drivers\*d").AndEquals("x.Archived", true).ValidateAliases());
	}

	[Fact]
	public async Task Blob_round_trip()
	{
		var db = await OpenAsync();
		await using var con = await db.OpenConnectionAsync();
		// The byte cast keeps the low eight bits of i * 7, so values wrap: i = 40 gives 280,
		// stored as 24.
		var bytes = Enumerable.Range(0, 5000).Select(i => (byte)(i * 7)).ToArray();
		var card = new DriverCard
		{
			FullCardNumber = "CZ123",
			Downloads = { new DriverCard_Download { FileHash = "h1", FileName = "card.ddd", Data = bytes } }
		};
		await db.SaveAsync(con, @"ACME\Cards", card);

		// The card is found by its FullCardNumber, which therefore serves as its identity in the
		// folder.
		var loaded = await db.LoadAsync<DriverCard>(con, @"ACME\Cards", "CZ123", mmLoadOptions.Complete);
		var download = Assert.Single(loaded!.Downloads);
		Assert.Equal("card.ddd", download.FileName);
		Assert.Equal(bytes, download.Data);

		// the download list without its files
		var list = await db.LoadAsync<DriverCard>(con, @"ACME\Cards", "CZ123", mmLoadOptions.MetadataOnly.WithFolders("Downloads"));
		// WithFolders brings the Downloads list back into a metadata-only load, but each item's
		// blob Data stays null.
		Assert.Null(Assert.Single(list!.Downloads).Data);
	}

	[Fact]
	public async Task A_lock_is_held_until_it_is_disposed()
	{
		var db = await OpenAsync();
		// A lock is named by two strings and waits at most the given time to be acquired.
		var first = await db.LockAcquireAsync("ACME", "driver-1", TimeSpan.FromSeconds(1));
		// The same name is already held, so this call waits 300 ms and then times out.
		await Assert.ThrowsAsync<TimeoutException>(() => db.LockAcquireAsync("ACME", "driver-1", TimeSpan.FromMilliseconds(300)));
		// A different name is granted at once and released at the end of the block.
		await using (await db.LockAcquireAsync("ACME", "driver-2", TimeSpan.FromSeconds(1))) { }
		await first.DisposeAsync();
		// Once first is disposed, the same name can be acquired again.
		await (await db.LockAcquireAsync("ACME", "driver-1", TimeSpan.FromSeconds(1))).DisposeAsync();
	}
}
