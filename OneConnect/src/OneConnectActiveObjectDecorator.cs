/*
 * Starts each IOneConnect call as a task on a given TaskScheduler, so the wrapped call's
 * synchronous part runs there, and hands back the inner task.
 */
using System.Threading;
using System.Threading.Tasks;

namespace OneConnect
{
    public class OneConnectActiveObjectDecorator : IOneConnect
    {
        private readonly IOneConnect _oneConnect;
        private readonly TaskFactory _taskFactory;

        public OneConnectActiveObjectDecorator(IOneConnect oneConnect, TaskScheduler taskScheduler)
        {
            _oneConnect = oneConnect;
            // HideScheduler makes code inside see the default scheduler as current, so tasks it
            // starts without naming one leave the given scheduler; DenyChildAttach keeps them
            // detached.
            _taskFactory = new TaskFactory(CancellationToken.None,
                TaskCreationOptions.DenyChildAttach | TaskCreationOptions.HideScheduler,
                TaskContinuationOptions.DenyChildAttach | TaskContinuationOptions.HideScheduler,
                taskScheduler);
        }

        public Task<OneConnectId> Authenticate()
        {
            // StartNew yields a task of a task; Unwrap gives one that completes when the wrapped
            // call does.
            return _taskFactory.StartNew(_oneConnect.Authenticate).Unwrap();
        }

        public Task<OneConnectId> OpenCustomPage(string pageId, string payload)
        {
            return _taskFactory.StartNew(() => _oneConnect.OpenCustomPage(pageId, payload)).Unwrap();
        }

        public Task Logout()
        {
            return _taskFactory.StartNew(() => _oneConnect.Logout()).Unwrap();
        }
    }
}
