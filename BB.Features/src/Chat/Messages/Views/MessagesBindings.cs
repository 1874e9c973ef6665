/*
 * Binds message view models to message views made from the game and three symbol providers, and
 * sizes each table row from the message's laid-out text.
 */
using System;
using BB.Features.Chat.Emoticons;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;

namespace BB.Features.Chat.Messages.Views
{
	internal class MessagesBindings : DataViewBindingEx
	{
		private readonly MessagesDataModel _dataModel;

		public MessagesBindings(
			Game game,
			MessagesDataModel dataModel,
			IEmoticonsProvider emoticonsProvider,
			ITurnInSymbolProvider turnInSymbolProvider,
			IAchievementBadgeSymbolProvider achievementBadgeSymbolProvider)
		{
			_dataModel = dataModel;
			Bind<MessageViewModel, MessageView>();

			// Every view this factory makes shares the game and provider instances captured here.
			RegisterViewFactory(() =>
				new MessageView(game, emoticonsProvider, turnInSymbolProvider, achievementBadgeSymbolProvider));
		}

		/// <summary>
		/// Row height comes from the laid-out text; rows without a message model get an empty size.
		/// </summary>
		public override Size SizeHint(Index index, Type dataType)
		{
			// TextBounds reads the glyph block that BuildViewModel sets, so the item must be built
			// before it is measured.
			var messageViewModel = _dataModel.Data(index) as MessageViewModel;
			return messageViewModel != null ? new Size(messageViewModel.TextBounds) : Size.Empty;
		}
	}
}
