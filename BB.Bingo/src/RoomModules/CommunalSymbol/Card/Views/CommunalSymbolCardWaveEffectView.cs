/*
 * Plays a card-wide wave effect by switching the "card_effect" node to the state named after the
 * card id, for example "card_2" for card 2.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CommunalSymbol.Card.Views
{
    internal class CommunalSymbolCardWaveEffectView : UiControl, ICommunalSymbolCardWaveEffectView
    {
        private readonly IControlComponentHolder _waveEffectStates;
        public CommunalSymbolCardWaveEffectView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _waveEffectStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("card_effect");
        }
        
        /// <summary>
        /// The returned task completes when the state switch on "card_effect" completes; no other
        /// state is kept.
        /// </summary>
        public Task ShowAsync(int cardId)
        {
            return _waveEffectStates.ToStateAsync($"card_{cardId}");
        }
    }
}
