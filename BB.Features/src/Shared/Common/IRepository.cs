/*
 * Asynchronously loads one aggregate root of type T, with no key, wrapped in an operation result.
 */
using System.Threading.Tasks;
using BB.Features.Shared.Common;
using Core;

namespace BB.Features.Shared.Common
{
    public interface IRepository<T> where T : IAggregateRoot
    {
        Task<IOperationResult<T>> GetAsync();
    }
}
