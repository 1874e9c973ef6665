/*
 * Shows the end-of-race popups for the user or the bot on the "pop_ups" state node, each with its
 * own text field. It also switches the "masks" node between numbered mode states.
 */
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;
using Monosyne;
using BB.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    internal class HorseRacePopupsComponent : IHorseRacePopupsComponent
    {
        private readonly IControlComponentHolder _popupsStates;
        private readonly IControlComponentHolder _masksStates;
        private readonly AbstractTextRendererNode _userPopupText;
        private readonly AbstractTextRendererNode _botPopupText;

        public HorseRacePopupsComponent(ContainerNode rootNode)
        {
            _popupsStates = rootNode.FindById<IControlComponentHolder>("pop_ups");
            _masksStates = rootNode.FindById<IControlComponentHolder>("masks");

            _userPopupText = rootNode.FindById<AbstractTextRendererNode>("user_tf_text");
            _botPopupText = rootNode.FindById<AbstractTextRendererNode>("bot_tf_text");
        }

        /// <summary>
        /// modeIndex 2 selects state "mode2", the same naming the participant lane uses.
        /// </summary>
        public void SetMode(int modeIndex) => _masksStates.ToState($"mode{modeIndex}");

        /// <summary>
        /// The text is written before the state change, so the popup appears with the new text
        /// rather than the previous one.
        /// </summary>
        public Task ShowUserWinningPopupWithTextAsync(string text)
        {
            _userPopupText.SetText(text);
            return _popupsStates.ToStateAsync("user");
        }

        public Task ShowBotWinningPopupWithTextAsync(string text)
        {
            _botPopupText.SetText(text);
            return _popupsStates.ToStateAsync("bot");
        }
    }
}
