/*
 * Pack view used while a pack opens. It holds an animation component for each card and produces
 * collect, fly-to-node, land, show/hide and progress-reset actions.
 */
using System.Collections.Generic;
using BB.Features.PickPack.Views.Cards;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Features.PickPack.Views.Packs
{
    internal interface IRevealingPackView : IPackViewBase
    {
        IReadOnlyList<ICardViewAnimationComponent> Cards { get; }
        /// <summary>
        /// Card views are handed over as one list; Cards then exposes their animation components.
        /// </summary>
        void AddCardViews(IReadOnlyList<ICardView> views);

        AbstractIntervalAction GetCollectAction();
        AbstractIntervalAction GetFlyAction(AbstractNode destinationNode);
        AbstractIntervalAction GetLandAction();
        /// <summary>
        /// Takes a non-nullable progress value, unlike IPackView's nullable progress update.
        /// </summary>
        AbstractAction GetProgressResetAction(int newProgress, float updateDurationMs);
        
        AbstractAction GetShowAction();
        AbstractAction GetHideAction();

        void ShowPurchaseTypeIndication();
    }
}
