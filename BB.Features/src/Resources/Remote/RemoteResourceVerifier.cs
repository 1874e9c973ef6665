/*
 * Checks that a downloaded package file exists in the directory and passes PackageFile.CheckFile
 * with the fixed PackageCrc constant. A nonzero check result means the package is accepted.
 */
using System;
using BB.Features.Resources.Remote.Models;
using Core.Storage;
using RemoteResources;
using XLog;
using Monosyne.Resource.Package;

namespace BB.Features.Resources.Remote
{
    internal class RemoteResourceVerifier : IRemoteResourceVerifier
    {
        private const uint PackageCrc = 1630754387u;

        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(RemoteResourceVerifier));
        
        private readonly IDirectory _directory;

        public RemoteResourceVerifier(IDirectory directory)
        {
            _directory = directory;
        }

        /// <summary>
        /// Only RemoteResourcePackage is supported. A null resource logs a fatal message and throws
        /// ArgumentNullException; any other type logs an error and returns false.
        /// </summary>
        public bool Verify<TBundleId>(IDownloadable<TBundleId> resource, bool thorough)
        {
            var package = resource as RemoteResourcePackage;
            if (package == null)
            {
                if (resource == null)
                {
                    Log.Fatal("Resource is null");
                    throw new ArgumentNullException(nameof(resource));
                }
                
                Log.Error($"Resource [{resource.BundleId}] type [{resource.GetType()}] is not supported");
                return false;
            }

            var file = _directory.File(package.FileName);
            // A missing file counts as unverified, not as an error.
            if (!file.Exists)
            {
                Log.Warn($"File {package.FileName} doesn't exist");
                return false;
            }

            using (var stream = file.Open(XFileMode.Read))
            {
                var result = PackageFile.CheckFile(stream, PackageCrc, true);

                return result != 0;
            }
        }
    }
}
