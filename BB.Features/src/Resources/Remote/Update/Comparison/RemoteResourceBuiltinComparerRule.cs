/*
 * Excludes a pair of packages from resource update comparison when either bundle id starts with
 * "builtin/" or "common/". ShouldCompare returns false for such a pair and traces both ids.
 */
using System;
using BB.Features.Resources.Remote.Models;

namespace BB.Features.Resources.Remote.Update.Comparison
{
    /// <inheritdoc />
    internal sealed class RemoteResourceBuiltinComparerRule : IRemoteResourceComparerRule
    {
        #region Logging

        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger("RemoteResourceBuiltinComparerRule");

        #endregion

        #region Interface

        /// <inheritdoc />
        public bool ShouldCompare(RemoteResourcePackage oldPackage, RemoteResourcePackage newPackage)
        {
            var result = !IsBuiltin(oldPackage) && !IsBuiltin(newPackage);
            if (!result)
                Log.Trace($"One or both of the '{oldPackage?.ResourceBundleId}' or '{newPackage?.ResourceBundleId}' are built-in and will not be included into resource update.");
            return result;
        }

        #endregion

        #region Utils

        private static bool IsBuiltin(RemoteResourcePackage package)
        {
            // A null package counts as not built-in, so a pair with one side missing is still
            // compared unless the other side is built-in.
            if (package == null) return false;
            var bundleId = package.ResourceBundleId;
            // Ordinal matching is case-sensitive, so an id such as "Builtin/x" is not excluded.
            return bundleId.StartsWith("builtin/", StringComparison.Ordinal)
                   || bundleId.StartsWith("common/", StringComparison.Ordinal);
        }

        #endregion
    }
}
