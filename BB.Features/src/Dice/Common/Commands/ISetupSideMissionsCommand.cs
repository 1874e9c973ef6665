/*
 * Declares an internal async setup over a list of side mission components that can be cancelled by
 * token.
 */
using BB.Features.Dice.Common.Views.Components;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Dice.Common.Commands
{
    internal interface ISetupSideMissionsCommand
    {
        Task ExecuteAsync(
            IList<ISideMissionComponent> sideMissionsComponents,
            CancellationToken token);
    }
}
