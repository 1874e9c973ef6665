/*
 * Builds an interval action fluently: each Add method returns the builder so steps chain, and
 * Build produces the result, with parallel false by default. Steps include callbacks, delays,
 * arbitrary actions and fly item actions for progressive and pick game items.
 */
using System;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.ScatterGame.Common.Views;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Networking.Services
{
    internal interface ISequenceIntervalActionBuilder
    {
        AbstractIntervalAction Build(bool parallel = false);
        ISequenceIntervalActionBuilder AddFuncIntervalAction(Action action, bool doOnEnd = false);
        ISequenceIntervalActionBuilder AddEmptyIntervalAction(int delay = 0);
        ISequenceIntervalActionBuilder AddAbstractAction(AbstractIntervalAction action);
        ISequenceIntervalActionBuilder AddProgressiveFlyItemAction(IProgressItemView item, Vector2D startPosition, Vector2D endPosition);
        /// <summary>
        /// The destination node comes before the source node in this parameter list.
        /// </summary>
        ISequenceIntervalActionBuilder AddPickGameFlyItemAction(IScatterFlyItemView flyItem, PickAction action, AbstractNode to, AbstractNode from);
    }
}
