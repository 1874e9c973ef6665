/*
 * Declares an async execute returning a bool and an async rollback.
 */
using System.Threading.Tasks;

namespace BB.UnitOfWork
{
    public interface ITaskUnitOfWork
    {
        Task<bool> ExecuteAsync();
        Task RollbackAsync();
    }
}
