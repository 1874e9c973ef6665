/*
 * Wraps the status layout node, finding its players and cards text nodes once in the constructor
 * and writing counts to them as plain integer text.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.RoundStatus.PreRound.Views
{
    internal class PreRoundStatusView : UiControl, IPreRoundStatusView
    {
        public PreRoundStatusView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _playersTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("players_text_tf");
            _cardsTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("cards_text_tf");
        }

        public void SetPlayersCount(int playersCount)
        {
            // Uses the int's default ToString, so the count is shown without group separators; for
            // example, 1500 is shown as "1500".
            _playersTextNode.SetText(playersCount.ToString());
        }

        public void SetCardsCount(int cardsCount)
        {
            _cardsTextNode.SetText(cardsCount.ToString());
        }

        public void Clear()
        {
            // Clear resets both labels to the literal "0", the same text that SetPlayersCount(0)
            // would produce.
            _playersTextNode.SetText("0");
            _cardsTextNode.SetText("0");
        }

        private readonly AbstractTextRendererNode _playersTextNode;
        private readonly AbstractTextRendererNode _cardsTextNode;
    }
}
