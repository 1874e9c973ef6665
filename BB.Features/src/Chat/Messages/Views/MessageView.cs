/*
 * Presents one chat message as four drawable components that share one view model. They are the
 * text, the emoticons inside a node that applies a colour-offset effect, the turn-in symbol and
 * the achievement badge. SetData hands the same model to each of them, and the row height comes
 * from the laid-out text.
 */
using System.Collections.Generic;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using BB.Features.Chat.Emoticons;

namespace BB.Features.Chat.Messages.Views
{
    internal class MessageView : IDataView<MessageViewModel>, IScrollItem
	{
        private readonly IReadOnlyList<GameComponent> _views;
        private readonly MessageTextNode _text;
        private readonly MessageEmoticonsNode _emoticons;
        private readonly TurninSymbolNode _turnin;
	    private readonly AchievementBadgeSymbolNode _achievementBadge;

	    public MessageView(Game game, IEmoticonsProvider emoticonsProvider, ITurnInSymbolProvider turnInSymbolProvider,
			IAchievementBadgeSymbolProvider achievementBadgeSymbolProvider)
		{
			_text = new MessageTextNode(game) { DrawOrder = 0 };
			// Draw orders 0 to 3 put the text first and the symbols after it. Only the emoticons,
			// as a child of this node, get the ColorOffset effect.
			var renderStatesNode = new RenderStatesNode(game, 1) { DrawOrder = 1 };
			renderStatesNode.RenderStates.Effect = new Monosyne.Graphics.Effects.ColorOffset(game.RenderSupport);
			_emoticons = new MessageEmoticonsNode(game, emoticonsProvider);
			renderStatesNode.AddChild(_emoticons);
			_turnin = new TurninSymbolNode(game, turnInSymbolProvider) { DrawOrder = 2 };
			_achievementBadge = new AchievementBadgeSymbolNode(game, achievementBadgeSymbolProvider) { DrawOrder = 3 };
            _views = new GameComponent[] { _text, renderStatesNode, _turnin, _achievementBadge };
        }

        /// <summary>
        /// tag is ignored.
        /// </summary>
        public void SetData(MessageViewModel model, int tag = 0)
        {
            _text.SetMessage(model);
		    _emoticons.SetMessage(model);
			_turnin.SetMessage(model);
			_achievementBadge.SetMessage(model);
        }

        public IReadOnlyList<GameComponent> Views => _views;

        /// <summary>
        /// Three extra units of height separate consecutive rows.
        /// </summary>
        public Size ItemSize => new Size(_text.TextBounds) + new Size(0, 3);

	    public void Dispose()
		{
            foreach (var view in _views)
            {
                view.Dispose();
            }
        }
	}
}
