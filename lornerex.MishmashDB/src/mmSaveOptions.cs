using lornerex.MishmashDB;
using System.Collections.Generic;
using System.Text.Json.Serialization;



namespace lornerex.MishmashDB;
/// <summary>
/// Holds save settings with a default behavior per kind and per-property overrides. The static
/// presets return a fresh instance on every read, so changing one never alters another caller's
/// options.
/// </summary>
public class mmSaveOptions {
	/// <summary>Určuje zda se má databáze zkusit samostatně starat o identitu nového uzlu</summary>
	public bool AutoGenerateIdentity { get; set; } = false;
	/// <summary>Určuje zda se má přeskakovat aktualizace časových značek</summary>
	public bool SkipTimestamps { get; set; } = false;

	/// <summary>
	/// Podmínka zda pokud objekt existuje, tak aktualizovat nebo přeskočit.
	/// </summary>
	public bool InsertOnly { get; set; } = false;


	/// <summary>Určuje zda se má zkusit vytvořit adresář pro uzel, pokud adresář neexistuje? <br/> true: vytvoříme adresáře pokud neexistují; false: nebudeme na vytváření adresářů myslet</summary>
	public bool EnableCreatePath { get; set; } = true;

	/// <summary>Výchozí chování pro všechny adresáře (default: Upsert)</summary>
	public mmSaveBehavior DefaultFolderBehavior { get; set; } = mmSaveBehavior.Upsert;

	/// <summary>Specifické chování pro adresáře</summary>
	public Dictionary<string, mmSaveBehavior> Folders { get; set; } = new Dictionary<string, mmSaveBehavior>();

	/// <summary>Výchozí chování pro všechny BLOB (default: Upsert)</summary>
	public mmSaveBehavior DefaultBlobBehavior { get; set; } = mmSaveBehavior.Upsert;

	/// <summary>Specifické chování pro jednotlivé BLOB</summary>
	public Dictionary<string, mmSaveBehavior> Blobs { get; set; } = new Dictionary<string, mmSaveBehavior>();

	/// <summary>Výchozí chování pro všechny objekty (default: Upsert)</summary>
	public mmSaveBehavior DefaultObjectBehavior { get; set; } = mmSaveBehavior.Upsert;

	/// <summary>Specifické chování pro jednotlivé objekty</summary>
	public Dictionary<string, mmSaveBehavior> Objects { get; set; } = new Dictionary<string, mmSaveBehavior>();

	#region Behavior

	/// <summary>
	/// Vrací chování pro adresář nebo DefaultFolderBehavior pokud není specifické chování
	/// </summary>
	internal mmSaveBehavior GetFolderBehavior(string folderPropertyName) {
		// A null or empty property name always gets the default, so an override under the empty
		// key is never consulted.
		if (string.IsNullOrEmpty(folderPropertyName))
			return DefaultFolderBehavior;

		// Lookup is exact and case-sensitive, because the dictionary is created without a
		// comparer.
		if (Folders.TryGetValue(folderPropertyName, out mmSaveBehavior behavior))
			return behavior;

		return DefaultFolderBehavior;
	}

	/// <summary>
	/// Vrací chování pro BLOB nebo DefaultBlobBehavior pokud není specifické chování
	/// </summary>
	internal mmSaveBehavior GetBlobBehavior(string blobPropertyName) {
		if (string.IsNullOrEmpty(blobPropertyName))
			return DefaultBlobBehavior;

		if (Blobs.TryGetValue(blobPropertyName, out mmSaveBehavior behavior))
			return behavior;

		return DefaultBlobBehavior;
	}

	/// <summary>
	/// Vrací chování pro objekt nebo DefaultObjectBehavior pokud není specifické chování
	/// </summary>
	internal mmSaveBehavior GetObjectBehavior(string objectPropertyName) {
		if (string.IsNullOrEmpty(objectPropertyName))
			return DefaultObjectBehavior;

		if (Objects.TryGetValue(objectPropertyName, out mmSaveBehavior behavior))
			return behavior;

		return DefaultObjectBehavior;
	}

	private mmSaveOptions ClearFolderBehaviors() {
		Folders.Clear();
		return this;
	}

	private mmSaveOptions ClearBlobBehaviors() {
		Blobs.Clear();
		return this;
	}
	private mmSaveOptions ClearObjectBehaviors() {
		Objects.Clear();
		return this;
	}
	#endregion Behavior

	/// <summary>
	/// Each preset getter builds a new object, so a caller can chain builder calls on it without
	/// touching shared state.
	/// </summary>
	public static mmSaveOptions Upsert { get { return new mmSaveOptions(); } }
	public static mmSaveOptions MetadataOnly { get { return new mmSaveOptions { DefaultBlobBehavior = mmSaveBehavior.Ignore, DefaultFolderBehavior = mmSaveBehavior.Ignore, DefaultObjectBehavior = mmSaveBehavior.Ignore }; } }
	public static mmSaveOptions FullSync { get { return new mmSaveOptions { DefaultBlobBehavior = mmSaveBehavior.Synchronize, DefaultFolderBehavior = mmSaveBehavior.Synchronize, DefaultObjectBehavior = mmSaveBehavior.Synchronize }; } }


	#region Builder

	public static mmSaveOptions Builder() {
		return new mmSaveOptions();
	}

	/// <summary>
	/// Each builder method changes this instance and returns it, so calls can be chained.
	/// </summary>
	public mmSaveOptions WithinsertOnly(bool value=true) {
		this.InsertOnly = value;
		return this;
	}

	public mmSaveOptions WithAutoCreatePath(bool value = true) {
		this.EnableCreatePath = value;
		return this;
	}
	public mmSaveOptions WithAutoGenerateIdentity(bool value = true) {
		this.AutoGenerateIdentity = value;
		return this;
	}
	/// <summary>
	/// The flag is inverted: WithUpdateTimestamps(true) sets SkipTimestamps to false.
	/// </summary>
	public mmSaveOptions WithUpdateTimestamps(bool value = true) {
		this.SkipTimestamps = !value;
		return this;
	}

	/// <summary>
	/// Setting the blob default also clears every blob override, so call this before any WithBlob
	/// calls or they are lost.
	/// </summary>
	public mmSaveOptions WithBlobs(mmSaveBehavior behavior) {
		this.DefaultBlobBehavior = behavior;
		ClearBlobBehaviors();
		return this;
	}
	public mmSaveOptions WithBlob(string blobPropertyPath, mmSaveBehavior behavior) {
		// The indexer adds or replaces, so a repeated key keeps the last behavior given.
		this.Blobs[blobPropertyPath] = behavior;
		return this;
	}

	/// <summary>
	/// This clears the folder overrides, so call it before any WithFolder calls.
	/// </summary>
	public mmSaveOptions WithFolders(mmSaveBehavior behavior) {
		this.DefaultFolderBehavior = behavior;
		ClearFolderBehaviors();
		return this;
	}

	public mmSaveOptions WithFolder(string folderPropertyPath, mmSaveBehavior behavior) {
		this.Folders[folderPropertyPath] = behavior;
		return this;
	}

	/// <summary>
	/// This clears the object overrides, so call it before any WithObject calls.
	/// </summary>
	public mmSaveOptions WithObjects(mmSaveBehavior behavior) {
		this.DefaultObjectBehavior = behavior;
		ClearObjectBehaviors();
		return this;
	}

	public mmSaveOptions WithObject(string objectPropertyPath, mmSaveBehavior behavior) {
		this.Objects[objectPropertyPath] = behavior;
		return this;
	}

	#endregion Builder

	/// <summary>
	/// Lists only what differs from plain defaults plus each default behavior. For example,
	/// FullSync gives "Blobs:Synchronize, Folders:Synchronize, Objects:Synchronize".
	/// </summary>
	public override string ToString() {
		var parts = new List<string>();

		if (!EnableCreatePath) {
			parts.Add("NoCreatePath");
		}

		parts.Add($"Blobs:{DefaultBlobBehavior}");
		if (Blobs.Count > 0) {
			parts.Add($"CustomBlobs:{Blobs.Count}");
		}

		parts.Add($"Folders:{DefaultFolderBehavior}");
		if (Folders.Count > 0) {
			parts.Add($"CustomFolders:{Folders.Count}");
		}

		parts.Add($"Objects:{DefaultObjectBehavior}");
		if (Objects.Count > 0) {
			parts.Add($"CustomObjects:{Objects.Count}");
		}

		if (AutoGenerateIdentity) {
			parts.Add("AutoID");
		}

		if (SkipTimestamps) {
			parts.Add("NoTimestamps");
		}



		// The three default entries are always added, so parts is never empty and "Default" is
		// never returned.
		return parts.Count > 0 ? string.Join(", ", parts) : "Default";
	}
}
