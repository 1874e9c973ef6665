/*
 * Routes clipboard writes and reads through a given TaskScheduler before they reach the wrapped
 * clipboard. Set schedules the write and returns without waiting for it. GetAsync unwraps the
 * nested task, so its task completes with the inner read's result.
 */
using System.Threading.Tasks;

namespace BB.Environment
{
    public class ClipboardActiveObjectDecorator : IClipboard
    {
        private readonly IClipboard _clipboard;
        private readonly TaskFactory _taskFactory;

        public ClipboardActiveObjectDecorator(IClipboard clipboard, TaskScheduler scheduler)
        {
            _clipboard = clipboard;
            _taskFactory = new TaskFactory(scheduler);
        }

        public async void Set(string obj)
        {
            await _taskFactory.StartNew(() => _clipboard.Set(obj));
        }

        public Task<string> GetAsync()
        {
            return _taskFactory.StartNew(() => _clipboard.GetAsync()).Unwrap();
        }
    }
}
