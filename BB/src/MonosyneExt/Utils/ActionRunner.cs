/*
 * Meets IActionRunner by handing the action to StartActionAsync with the given frame pulse and
 * token.
 */
using System.Threading;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Actions;

namespace BB.MonosyneExt.Utils
{
    public class ActionRunner: IActionRunner
    {
        public Task RunAsync(AbstractAction action, IFramePulse framePulse, CancellationToken token) =>
            action.StartActionAsync(framePulse, token);
    }
}
