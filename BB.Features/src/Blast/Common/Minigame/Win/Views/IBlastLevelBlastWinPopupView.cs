/*
 * Level win variant of the Blast win popup that can also show a recompletion state and wait until
 * it is hidden.
 */
using System.Threading.Tasks;
using System.Threading;

namespace BB.Features.Blast.Common.Minigame.Win.Views
{
    internal interface IBlastLevelBlastWinPopupView : IBlastBlastWinPopupView
    {
        void ShowRecompletion();
        Task WaitUntilRecompletionHidAsync(CancellationToken cancellationToken);
    }
}
