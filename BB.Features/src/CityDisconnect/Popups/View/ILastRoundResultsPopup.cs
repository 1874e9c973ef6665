/*
 * Declares the last round results popup, which resolves with Unit and shares the round result
 * base. It takes reward components and an XP component, and returns a component by its type.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.RoundResults.View.Components;

namespace BB.Features.CityDisconnect.Popups.View
{
    public interface ILastRoundResultsPopup : IContentViewWithResult<Monosyne.Unit>, IRoundResultPopupBase
    {
        void AddRewardComponents(IEnumerable<IRewardRoundResultViewComponent> components);

        void AddXpComponent(IRewardRoundResultViewComponent component);

        T GetComponent<T>() where T : IRoundResultViewComponent;
    }
}
