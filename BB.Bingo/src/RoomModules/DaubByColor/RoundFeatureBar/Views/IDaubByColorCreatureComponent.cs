/*
 * Drives one side-bar creature: showing, changing or hiding it, its charge-me tooltip and its
 * progress bar. It raises CreatureReleased and CreatureChanged, each with an int.
 */
using BB.Bingo.RoomModules.DaubByColor.Common.Models;
using System;
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar.Views
{
    internal interface IDaubByColorCreatureComponent
    {
        event Action<int> CreatureReleased;
        event Action<int> CreatureChanged;

        AbstractNode ProgressNode { get; }
        int CreatureId { get; }

        void ShowCreature(int creatureId);
        Task ChangeCreatureAsync(int creatureId);
        Task HideCreatureAsync();

        void ShowChargeMeTooltip(int state);
        void HideChargeMeTooltip();

        Task ShowCompleteCreatureAsync();

        /// <summary>
        /// SetProgressBar sets a value at once, while IncreaseProgressAsync moves it over
        /// increasingTime and can be cancelled.
        /// </summary>
        void SetProgressBar(int value);
        Task IncreaseProgressAsync(int value, int increasingTime, CancellationToken token);
    }
}
