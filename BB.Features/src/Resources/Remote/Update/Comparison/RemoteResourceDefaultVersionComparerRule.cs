/*
 * Comparison rule that rejects a pair when either side's Version is exactly "none". It logs a
 * trace line for every rejected pair.
 */
using XLog;
using BB.Features.Resources.Remote.Models;

namespace BB.Features.Resources.Remote.Update.Comparison
{
internal sealed class RemoteResourceDefaultVersionComparerRule : IRemoteResourceComparerRule
{
	#region Member fields/properties

	private static readonly Logger Log = LogManager.Default.GetLogger(nameof(RemoteResourceDefaultVersionComparerRule));

	#endregion

	#region Public methods

	public bool ShouldCompare(RemoteResourcePackage oldPackage, RemoteResourcePackage newPackage)
	{
		var shouldCompare = !HasDefaultVersion(oldPackage) && !HasDefaultVersion(newPackage);

		if (!shouldCompare)
		{
			Log.Trace($"One or both of the '{oldPackage?.ResourceBundleId}' or '{newPackage?.ResourceBundleId}' have version value 'none' and will not be included into resource update.");
		}

		return shouldCompare;
	}

	#endregion

	#region Private methods

	private static bool HasDefaultVersion(RemoteResourcePackage package)
	{
		// Calling Equals on the literal means a null package or null Version gives false instead
		// of throwing, so added and removed pairs still pass; the match is case-sensitive.
		return "none".Equals(package?.Version);
	}

	#endregion
}
}
