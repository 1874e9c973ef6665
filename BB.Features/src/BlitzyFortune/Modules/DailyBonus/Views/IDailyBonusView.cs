/*
 * A daily bonus content view that completes with a Unit result and can be cancelled. It shows coin
 * and credit amounts, exposes a placeholder node for each, plays a star effect on each
 * placeholder, and hides asynchronously.
 */
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Features.BlitzyFortune.Modules.DailyBonus.Views
{
    public interface IDailyBonusView : IContentViewWithResult<Unit>, ICancallable
    {
        AbstractNode CoinsPlaceholder { get; }

        AbstractNode CreditsPlaceholder { get; }

        void Show(
            int coins,
            int credits);

        Task HideAsync();

        void PlayCoinsPlaceholderStarsAnimation();

        void PlayCreditsPlaceholderStarsAnimation();
    }
}
