namespace lornerex.MishmashDB;

/// <summary>
/// Mapping attributes of the object store. On a class stored by mmDB:
/// [DBIdentity] names the object inside its folder, [DBContext] receives "databaseID:nodeID"
/// when the object is loaded, [DB] members are stored as the object's values,
/// [DBObject] members as nested objects, [DBFolder] lists as a child folder of objects,
/// and [DBData] byte arrays as blobs.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class DBAttribute : Attribute { }

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class DBIdentityAttribute : Attribute { }

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class DBContextAttribute : Attribute { }

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class DBObjectAttribute : Attribute { }

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class DBFolderAttribute : Attribute { }

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class DBDataAttribute : Attribute { }

/// <summary>
/// Names the object's row in a table of the older table API (mmConnection.InsertAsync/ReplaceAsync)
/// where its [DBIdentity] is the same for every object of the type.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class DBTableKeyAttribute : Attribute { }
