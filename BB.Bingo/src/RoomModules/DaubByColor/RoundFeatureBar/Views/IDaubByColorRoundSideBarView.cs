/*
 * The round side bar, set up from a creature config model. It exposes the active creature
 * component, looks up other creatures by type id and switches creatures asynchronously.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.DaubByColor.Common.Models;

namespace BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar.Views
{
    internal interface IDaubByColorRoundSideBarView : IContentView
    {
        event Action CreatureChanged;
        event Action TooltipSplashed;

        IDaubByColorCreatureComponent ActiveCreatureComponent { get; }

        void SetupSideBar(DaubByColorCreatureConfigModel creatureConfigModel);

        /// <summary>
        /// Takes both the next and the current creature id, so the caller has to track which
        /// creature is showing.
        /// </summary>
        Task SwitchCreatureAsync(int nextCreatureId, int creatureId, CancellationToken token);

        IDaubByColorCreatureComponent GetCreature(int creatureTypeId);
    }
}
