using System.Text.Json.Nodes;

namespace lornerex.MishmashDB;

/// <summary>
/// One row of the store: a folder, an object (its values in JSON_DATA) or a blob (BLOB_DATA),
/// named LOCAL_IDENTITY inside its parent.
/// </summary>
public class mmNode
{
	public long ID { get; internal set; }
	public long? PARENT_ID { get; internal set; }
	public mmNodeType NODE_TYPE { get; internal set; }
	public string LOCAL_IDENTITY { get; internal set; } = "";
	public JsonObject JSON_DATA { get; internal set; } = new();
	public byte[]? BLOB_DATA { get; internal set; }
	public DateTime CREATED_UTC { get; internal set; }
	public DateTime MODIFIED_UTC { get; internal set; }
}

internal static class mmNodeData
{
	/// <summary>
	/// Reads "a.b.c" from the values of a node; null when a step is missing.
	/// </summary>
	internal static mmValue? GetValue(this JsonObject data, string propertyPath, mmValueType type)
	{
		JsonNode? current = data;
		foreach (var step in propertyPath.Split('.'))
		{
			if (current is not JsonObject o || !o.TryGetPropertyValue(step, out var next))
				return null;
			current = next;
		}
		return mmValue.FromJson(current, type);
	}
}
