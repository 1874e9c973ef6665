namespace lornerex.MishmashDB;

/// <summary>
/// A load rule for one path below the loaded object (mmLoadOptions.Join): which blobs, folders and
/// objects to load there, and conditions the nodes on the path must meet.
/// A null Include* with an empty name list means "no override here".
/// </summary>
public class mmLoadJoinRule
{
	public mmPath Path { get; }
	public bool? IncludeBlobs { get; set; }
	public bool? IncludeFolders { get; set; }
	public bool? IncludeObjects { get; set; }
	public List<string> BlobNames { get; set; } = new();
	public List<string> FolderNames { get; set; } = new();
	public List<string> ObjectNames { get; set; } = new();
	public mmConditionGroup? Conditions { get; set; }

	public mmLoadJoinRule(mmPath path) { Path = path ?? new mmPath(); }

	/// <summary>
	/// The alias of the rule's last aliased wildcard ("*d" gives "d").
	/// </summary>
	public string? Alias => Path.Aliases.LastOrDefault();

	public bool HasBlobOverride => IncludeBlobs.HasValue || BlobNames.Count > 0;
	public bool HasFolderOverride => IncludeFolders.HasValue || FolderNames.Count > 0;
	public bool HasObjectOverride => IncludeObjects.HasValue || ObjectNames.Count > 0;

	public bool Evaluate(mmPathTracker tracker) => Conditions == null || Conditions.Evaluate(tracker);

	public bool ShouldLoadBlob(string name) => BlobNames.Count > 0 ? mmLoadChildrenMask.Matches(BlobNames, name) : IncludeBlobs.GetValueOrDefault();
	public bool ShouldEnterFolder(string name) => FolderNames.Count > 0 ? mmLoadChildrenMask.Matches(FolderNames, name) : IncludeFolders.GetValueOrDefault();
}

/// <summary>
/// Which children of the current node are loaded: all or none of a kind, or those named.
/// </summary>
public class mmLoadChildrenMask
{
	private bool _blobs, _folders, _objects;
	private List<string>? _blobNames, _folderNames, _objectNames;

	public mmLoadChildrenMask WithBlobs(bool include) { _blobs = include; _blobNames = null; return this; }
	public mmLoadChildrenMask WithBlobs(params string[] names) { _blobs = false; _blobNames = names.ToList(); return this; }
	public mmLoadChildrenMask WithFolders(bool include) { _folders = include; _folderNames = null; return this; }
	public mmLoadChildrenMask WithFolders(params string[] names) { _folders = false; _folderNames = names.ToList(); return this; }
	public mmLoadChildrenMask WithObjects(bool include) { _objects = include; _objectNames = null; return this; }
	public mmLoadChildrenMask WithObjects(params string[] names) { _objects = false; _objectNames = names.ToList(); return this; }

	public bool AnyBlobs => _blobs || _blobNames?.Count > 0;
	public bool IsEmpty => !AnyBlobs && !(_folders || _folderNames?.Count > 0) && !(_objects || _objectNames?.Count > 0);

	public bool Allows(mmNodeType type, string name) => type switch
	{
		mmNodeType.BLOB => _blobNames != null ? Matches(_blobNames, name) : _blobs,
		mmNodeType.FOLDER => _folderNames != null ? Matches(_folderNames, name) : _folders,
		_ => _objectNames != null ? Matches(_objectNames, name) : _objects
	};

	/// <summary>
	/// A name matches itself, "*" anything; of a pattern "A/..." only the first step counts here.
	/// </summary>
	internal static bool Matches(IEnumerable<string> patterns, string name)
	{
		foreach (var p in patterns)
		{
			var first = p.Split('/', '\\')[0];
			if (first == name || first.StartsWith('*')) return true;
		}
		return false;
	}
}
