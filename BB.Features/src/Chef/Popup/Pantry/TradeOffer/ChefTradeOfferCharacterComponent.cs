/*
 * Plays the show and hide states of a character control found by id under the root node. It keeps
 * a flag so that repeated calls return a completed task instead of replaying the same transition.
 */
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Pantry.TradeOffer
{
    internal class ChefTradeOfferCharacterComponent : IChefTradeOfferCharacterComponent
    {
        private readonly IControlComponentHolder _characterStates;
        
        /// <summary>
        /// Starts false, so a HideAsync call before any ShowAsync returns immediately without
        /// playing "hide".
        /// </summary>
        private bool _isCharacterShown;

        public ChefTradeOfferCharacterComponent(ContainerNode rootNode)
        {
            _characterStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("lemur_trade_offer");
        }

        public Task ShowAsync()
        {
            if (_isCharacterShown)
                return Task.CompletedTask;
            // The flag is set before the transition finishes, so a second ShowAsync during the
            // animation returns at once.
            _isCharacterShown = true;
            return _characterStates.ToStateAsync("show");
        }
        
        public Task HideAsync()
        {
            if (_isCharacterShown == false)
                return Task.CompletedTask;
            _isCharacterShown = false;
            return _characterStates.ToStateAsync("hide");
        }
    }
}
