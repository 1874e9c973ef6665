/*
 * Compares two bundle sets package by package. GetChanges flattens both sets and pairs packages by
 * BundleId. Compare then skips any pair that a rule rejects and classifies the rest: new only
 * means added, old only means removed, and different Version strings mean updated. Results are
 * grouped by ResourceBundleId.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Resources.Remote.Models;
using RemoteResources;

namespace BB.Features.Resources.Remote.Update.Comparison
{
internal sealed class RemoteResourceBundleComparer : IRemoteResourceBundleComparer
{
	#region Member fields/properties

	private readonly IRemoteResourceComparerRule[] _rules;

	#endregion

	public RemoteResourceBundleComparer(IRemoteResourceComparerRule[] rules)
	{
		_rules = rules;
	}

	/// <summary>
	/// Example: old {A v1, B v1} and new {A v2, C v1} give A updated (the new package is kept), B
	/// removed and C added; pairs with equal versions produce nothing.
	/// </summary>
	public RemoteResourceChangeContainerModel Compare(IEnumerable<RemoteResourceBundle<string, RemoteResourcePackage>> oldBundles,
	                                                  IEnumerable<RemoteResourceBundle<string, RemoteResourcePackage>> newBundles)
	{
		var changes = GetChanges(oldBundles, newBundles);
		var addedPackageMap = new Dictionary<string, IList<RemoteResourcePackage>>();
		var removedPackageMap = new Dictionary<string, IList<RemoteResourcePackage>>();
		var updatedPackageMap = new Dictionary<string, IList<RemoteResourcePackage>>();
		
		foreach (var changeInfo in changes)
		{
			var value = changeInfo.Value;
			
			var oldPackage = value.OldValue;
			var newPackage = value.NewValue;

			if (!ShouldCompare(oldPackage, newPackage))
			{
				continue;
			}
			
			if (oldPackage == null)
			{
				AddPackage(newPackage, addedPackageMap);
			}
			else if (newPackage == null)
			{
				AddPackage(oldPackage, removedPackageMap);
			}
			else if (!string.Equals(oldPackage.Version, newPackage.Version))
			{
				// string.Equals is ordinal, so "1.0" and "1.00" differ, and two null versions
				// count as equal.
				AddPackage(newPackage, updatedPackageMap);
			}
		}

		return new RemoteResourceChangeContainerModel(addedPackageMap, removedPackageMap, updatedPackageMap);
	}
	
	private static Dictionary<string, ChangePair<RemoteResourcePackage>> GetChanges(
		IEnumerable<RemoteResourceBundle<string, RemoteResourcePackage>> oldBundles,
		IEnumerable<RemoteResourceBundle<string, RemoteResourcePackage>> newBundles)
	{
		var pairs = new Dictionary<string, ChangePair<RemoteResourcePackage>>();

		// When a BundleId repeats, the later package replaces the earlier one.
		foreach (var oldPackage in oldBundles.SelectMany(bundle => bundle.Resources))
		{
			pairs[oldPackage.BundleId] = new ChangePair<RemoteResourcePackage>
			{
				OldValue = oldPackage,
			};
		}

		foreach (var newPackage in newBundles.SelectMany(bundle => bundle.Resources))
		{
			// A BundleId missing from the old set gets a pair with a null OldValue, which Compare
			// reads as added.
			if (!pairs.TryGetValue(newPackage.BundleId, out var pair))
			{
				pair = new ChangePair<RemoteResourcePackage>();

				pairs[newPackage.BundleId] = pair;
			}

			pair.NewValue = newPackage;
		}

		return pairs;
	}

	private bool ShouldCompare(RemoteResourcePackage oldPackage, RemoteResourcePackage newPackage)
	{
		// Every rule must accept the pair; with an empty rule array every pair is compared.
		return _rules.All(rule => rule.ShouldCompare(oldPackage, newPackage));
	}
	
	private static void AddPackage(RemoteResourcePackage package, IDictionary<string, IList<RemoteResourcePackage>> packageMap)
	{
		var contentPath = package.ResourceBundleId;
		if (!packageMap.TryGetValue(contentPath, out var packages))
		{
			packages = new List<RemoteResourcePackage>();

			packageMap[contentPath] = packages;
		}

		packages.Add(package);
	}
	
	#region DTO

	/// <summary>
	/// Each pair has at least one side set, because a pair is only created for a package that
	/// exists.
	/// </summary>
	private sealed class ChangePair<T>
	{
		public T OldValue;

		public T NewValue;
	}
	
	#endregion
}
}
