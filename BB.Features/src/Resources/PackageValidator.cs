/*
 * Checks a package file on disk against the package file format, answering false when the file is
 * missing or the check returns anything but success.
 */
using Monosyne.Resource.Package;
using BB.Utils;
using Core.Storage;

namespace BB.Features.Resources
{
    public class PackageValidator : IPackageValidator
    {
        private readonly IThreadGuard _threadGuard;

        public PackageValidator(IThreadGuard threadGuard)
        {
            _threadGuard = threadGuard;
        }

        /// <summary>
        /// Must run on a background thread. Returns false when the file does not exist.
        /// </summary>
        public bool Validate(IFile package)
        {
           _threadGuard.EnsureThread(ThreadGuard.ThreadType.Background);
        

            package.Refresh();

            // Refresh runs first so that Exists reflects the file's current state on disk.
            if (package.Exists)
            {
                using (var stream = package.Open(XFileMode.Open))
                {
                    // The stream is disposed as soon as the check returns, whatever its result.
                    return PackageFile.CheckFile(stream, 0x61335653, true) == ResultCode.Success;
                }
            }

            return false;
        }
    }
}
