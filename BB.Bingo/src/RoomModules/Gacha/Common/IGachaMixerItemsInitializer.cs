/*
 * Sets up a list of mixer item views asynchronously and reports the outcome through an operation
 * result.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Gacha.MiniGame.Views;
using Core;

namespace BB.Bingo.RoomModules.Gacha.Common
{
    internal interface IGachaMixerItemsInitializer
    {
        Task<IOperationResult> InitAsync(IReadOnlyList<IMixerItemView> views, CancellationToken token);
    }
}
