/*
 * Wraps the tutorial content shown after cards are bought. Two state-driven components,
 * "flying_digit" and "digit_states", are looked up by id once in the constructor. One component
 * picks which digit to show and the other plays the flying digit.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.FtueTutorial.Common;
using BB.Features.Tutorial.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.FtueTutorial.BuyCardsScreen.Views
{
    internal class FtueBcsProcessCardsBoughtView : ContentView, IFtueBcsProcessCardsBoughtView
    {
        private readonly IControlComponentHolder _flyingDigits;
        private readonly IControlComponentHolder _digitStates;
        
        public FtueBcsProcessCardsBoughtView(ContainerNode content, IHierarchicContentManager contentManager) : base(content, contentManager)
        {
            _flyingDigits = content.FindByIdAndVerify<IControlComponentHolder>("flying_digit");
            _digitStates = content.FindByIdAndVerify<IControlComponentHolder>("digit_states");
        }

        /// <summary>
        /// Switches to the "1" state when only one card was bought and to the "2" state in every
        /// other case.
        /// </summary>
        public void SetDigitState(bool isOnlyOneCardBought) =>
            _digitStates.ToState(isOnlyOneCardBought ? "1" : "2");

        /// <summary>
        /// Returns the task from the switch to the "play" state, so a caller can await the
        /// transition.
        /// </summary>
        public Task PlayAsync() => _flyingDigits.ToStateAsync("play");
    }
}
