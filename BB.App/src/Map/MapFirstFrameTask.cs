/*
 * Exposes a task that completes when the map first reports a rendered frame.
 */
using System.Threading.Tasks;
using Monosyne;

namespace BB.App.Map
{
    public class MapFirstFrameTask : IMapFirstFrameTask
    {
        public void ProcessFrameRendered()
        {
            // TrySetResult completes the task only on the first call; later frames are ignored
            // without throwing.
            _firstFrameRenderedTcs.TrySetResult(Unit.Nothing);
        }

        public Task FirstFrameRendered => _firstFrameRenderedTcs.Task;

        /// <summary>
        /// Created once per instance, so awaiters that arrive after the first frame continue
        /// immediately.
        /// </summary>
        private readonly TaskCompletionSource<Unit> _firstFrameRenderedTcs = new TaskCompletionSource<Unit>();
    }
}
