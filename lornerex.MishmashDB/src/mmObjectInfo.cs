/*
 * Reads once per type which fields and properties carry the DB attributes and sorts them into one
 * identity, one context and lists of values, objects, folders and blobs, caching the result by
 * type. The static Get and Set helpers read and write any such member by reflection. ValuesToJson
 * and ValuesFromJson move the plain values to and from a JsonObject keyed by member name.
 * ItemType, Items and NewList take a folder list apart and build a new one of the member's own
 * type.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace lornerex.MishmashDB;

/// <summary>
/// The [DB*] mapping of one class, read once per type.
/// </summary>
internal class mmObjectInfo
{
	/// <summary>
	/// GetOrAdd may run the constructor twice for one type under a race, but only one result is
	/// kept and returned to all callers.
	/// </summary>
	private static readonly ConcurrentDictionary<Type, mmObjectInfo> cache = new();
	/// <summary>
	/// IncludeFields lets the values' own public fields round-trip, not only their properties.
	/// </summary>
	internal static readonly JsonSerializerOptions JsonOptions = new() { IncludeFields = true };

	internal Type Type { get; }
	internal MemberInfo? Identity { get; }
	internal MemberInfo? Context { get; }
	internal List<MemberInfo> Values { get; } = new();
	internal List<MemberInfo> Objects { get; } = new();
	internal List<MemberInfo> Folders { get; } = new();
	internal List<MemberInfo> Blobs { get; } = new();

	private mmObjectInfo(Type type)
	{
		Type = type;
		const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		foreach (var m in type.GetMembers(flags))
		{
			if (m is not (PropertyInfo or FieldInfo)) continue;
			// The first matching attribute decides, so a member marked with several of them lands
			// in one place only, and plain DBAttribute is tried last; ??= keeps only the first
			// identity and the first context member met.
			if (m.IsDefined(typeof(DBIdentityAttribute), true)) Identity ??= m;
			else if (m.IsDefined(typeof(DBContextAttribute), true)) Context ??= m;
			else if (m.IsDefined(typeof(DBObjectAttribute), true)) Objects.Add(m);
			else if (m.IsDefined(typeof(DBFolderAttribute), true)) Folders.Add(m);
			else if (m.IsDefined(typeof(DBDataAttribute), true)) Blobs.Add(m);
			else if (m.IsDefined(typeof(DBAttribute), true)) Values.Add(m);
		}
	}

	internal static mmObjectInfo FromType(Type type) => cache.GetOrAdd(type, t => new mmObjectInfo(t));

	internal static mmObjectInfo FromObject(object obj)
	{
		if (obj == null) throw new ArgumentNullException(nameof(obj));
		return FromType(obj.GetType());
	}

	/// <summary>
	/// Empty when there is no context member, or when its value is null or not a string.
	/// </summary>
	internal string GetDBContext(object obj) => Context == null ? "" : Get(Context, obj) as string ?? "";

	internal string? GetIdentity(object obj) => Identity == null ? null : Convert.ToString(Get(Identity, obj));

	internal static Type MemberType(MemberInfo m) => m is PropertyInfo p ? p.PropertyType : ((FieldInfo)m).FieldType;

	internal static object? Get(MemberInfo m, object obj) => m is PropertyInfo p ? p.GetValue(obj) : ((FieldInfo)m).GetValue(obj);

	/// <summary>
	/// Sets a member; a property without setter (a fixed identity) is left as it is.
	/// </summary>
	internal static void Set(MemberInfo m, object obj, object? value)
	{
		if (m is PropertyInfo p) { if (p.SetMethod != null) p.SetValue(obj, value); }
		else ((FieldInfo)m).SetValue(obj, value);
	}

	/// <summary>
	/// The element type of a [DBFolder] list.
	/// </summary>
	internal static Type ItemType(MemberInfo m)
	{
		var t = MemberType(m);
		if (t.IsArray) return t.GetElementType()!;
		// Examples: int[] gives int, List<Foo> gives Foo, a class implementing IList<Foo> gives
		// Foo, and anything else gives object.
		var list = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t
			: t.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>));
		return list?.GetGenericArguments()[0] ?? typeof(object);
	}

	internal JsonObject ValuesToJson(object obj)
	{
		var o = new JsonObject();
		foreach (var m in Values)
			o[m.Name] = JsonSerializer.SerializeToNode(Get(m, obj), MemberType(m), JsonOptions);
		return o;
	}

	internal void ValuesFromJson(object obj, JsonObject data)
	{
		foreach (var m in Values)
		{
			// Members absent from data are left as they are; an explicit JSON null sets the member
			// to null.
			if (data.TryGetPropertyValue(m.Name, out var node))
				Set(m, obj, node == null ? null : node.Deserialize(MemberType(m), JsonOptions));
		}
	}

	/// <summary>
	/// Null or non-enumerable input gives no items, and null elements are dropped.
	/// </summary>
	internal static IEnumerable<object> Items(object? list) => list is IEnumerable e ? e.Cast<object>().Where(i => i != null) : Enumerable.Empty<object>();

	internal static object NewList(MemberInfo m, List<object> items)
	{
		var t = MemberType(m);
		var itemType = ItemType(m);
		if (t.IsArray)
		{
			var a = Array.CreateInstance(itemType, items.Count);
			for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
			return a;
		}
		// An interface member type such as IList<Foo> is filled as a new List<Foo>; a concrete
		// type needs a parameterless constructor and an IList implementation.
		var list = (IList)Activator.CreateInstance(t.IsInterface ? typeof(List<>).MakeGenericType(itemType) : t)!;
		foreach (var i in items) list.Add(i);
		return list;
	}
}
