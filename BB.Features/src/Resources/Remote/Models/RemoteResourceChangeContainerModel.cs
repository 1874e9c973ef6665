/*
 * Result of comparing two bundle sets: added, removed and updated packages, each grouped in lists
 * under their ResourceBundleId.
 */
using System.Collections.Generic;

namespace BB.Features.Resources.Remote.Models
{
public sealed class RemoteResourceChangeContainerModel
{
	public readonly IDictionary<string, IList<RemoteResourcePackage>> Added;
	
	public readonly IDictionary<string, IList<RemoteResourcePackage>> Removed;
	
	public readonly IDictionary<string, IList<RemoteResourcePackage>> Updated;

	public RemoteResourceChangeContainerModel(IDictionary<string, IList<RemoteResourcePackage>> added,
	                                          IDictionary<string, IList<RemoteResourcePackage>> removed,
	                                          IDictionary<string, IList<RemoteResourcePackage>> updated)
	{
		Added = added;
		Removed = removed;
		Updated = updated;
	}
	
	/// <summary>
	/// True only when all three maps are empty; a null map makes this throw NullReferenceException.
	/// </summary>
	public bool IsEmpty => Added.Count == 0 && Removed.Count == 0 && Updated.Count == 0;
}
}
