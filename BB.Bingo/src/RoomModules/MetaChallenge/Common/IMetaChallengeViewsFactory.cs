/*
 * Declares async creation of the two pre-round widget views. Both calls take a cancellation token
 * and return the view inside an IOperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.MetaChallenge.BffWidget.Views;
using BB.Bingo.RoomModules.MetaChallenge.PreRoundTopWidget.Views;
using Core;

namespace BB.Bingo.RoomModules.MetaChallenge.Common
{
    internal interface IMetaChallengeViewsFactory
    {
        Task<IOperationResult<IMetaChallengePreRoundTopWidgetView>> CreatePreRoundTopWidgetViewAsync(
            CancellationToken token);
        Task<IOperationResult<IMetaChallengePreRoundWidgetView>> CreatePreRoundBffWidgetViewAsync(
            CancellationToken token);
    }
}
