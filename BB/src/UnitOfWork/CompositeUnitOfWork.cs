/*
 * Combines several units of work into one, running each child's execute or rollback at the same
 * time and reporting success only when every child returns true.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


namespace BB.UnitOfWork
{
    public class CompositeUnitOfWork : ITaskUnitOfWork
    {
        private readonly IReadOnlyCollection<ITaskUnitOfWork> _unitOfWorks;

        public CompositeUnitOfWork(params ITaskUnitOfWork[] unitOfWorks)
        {
            _unitOfWorks = unitOfWorks;
        }

        public async Task<bool> ExecuteAsync()
        {
            // With no children the results array is empty, so the method returns true.
            var overallSuccess = true;
            // All children start before any is awaited; if one throws, WhenAll faults and the loop
            // below never runs.
            var results = await Task.WhenAll(_unitOfWorks.Select(t => t.ExecuteAsync()));
            foreach (var taskResult in results)
            {
                overallSuccess &= taskResult;
            }

            return overallSuccess;
        }

        public async Task RollbackAsync()
        {
            await Task.WhenAll(_unitOfWorks.Select(t => t.RollbackAsync()));
        }
    }
}
