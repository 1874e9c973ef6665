/*
 * Checks a package file and answers with a pass-or-fail boolean.
 */
using Core.Storage;

namespace BB.Features.Resources
{
    public interface IPackageValidator
    {
        bool Validate(IFile package);
    }
}
