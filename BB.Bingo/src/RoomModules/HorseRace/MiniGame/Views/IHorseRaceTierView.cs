/*
 * Mini-game tier view contract: a disposable owner grouping the tier's components. These are the
 * full and midget tier, the user and bot participants, moves, screen, popups, tooltips and pages.
 * The user and bot participants share one interface type, so they are told apart only by property.
 */
using BB.Assets;
using Monosyne.Scene.V3.Widgets;
using ContentSystem.Scenes;
using BB.Bingo.RoomModules.HorseRace.Common.Models;

namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    interface IHorseRaceTierView : IContentView, IDisposableOwner
    {
        IHorseRaceTierComponent TierComponent { get; }
        IHorseRaceTierMidgetComponent TierMidgetComponent { get; }
        IHorseRaceParticipantComponent UserParticipantComponent { get; }
        IHorseRaceParticipantComponent BotParticipantComponent { get; }
        /// <summary>
        /// Race content is exposed directly as a progress bar node rather than through a component
        /// interface.
        /// </summary>
        ProgressBarNode RaceContent { get;}
        IHorseRaceMovesComponent MovesComponent { get; }
        IHorseRaceScreenComponent ScreenComponent { get;}
        IHorseRacePopupsComponent PopupsComponent { get; }
        IHorseRaceTooltipsComponent TooltipsComponent { get; }
        IHorseRacePagesComponent PagesComponent { get; }
    }
}
