/*
 * Switches the "tooltips" node between show and hide states for two bot reactions. The "angry"
 * states serve the losing tooltip and the "funny" states the winning one. Every call changes state
 * at once and returns nothing to await.
 */
using Monosyne.Scene.V3;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;

namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    internal class HorseRaceTooltipsComponent : IHorseRaceTooltipsComponent
    {
        private readonly IControlComponentHolder _tooltipsStates;

        public HorseRaceTooltipsComponent(ContainerNode rootNode)
        {
            _tooltipsStates = rootNode.FindById<IControlComponentHolder>("tooltips");
        }
        public void ShowBotLosingTooltip() => _tooltipsStates.ToState("show_angry");
        public void HideBotLosingTooltip() => _tooltipsStates.ToState("hide_angry");
        public void ShowBotWinningTooltip() => _tooltipsStates.ToState("show_funny");
        public void HideBotWinningTooltip() => _tooltipsStates.ToState("hide_funny");
    }
}
