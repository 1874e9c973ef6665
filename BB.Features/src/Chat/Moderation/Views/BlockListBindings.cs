using BB.Assets;
using BB.Features.Chat.Moderation.Views;
using BB.UI.ModelView;

namespace BB.Features.Chat.Moderation.Views
{
    /// <summary>
    /// Maps each BlockedUserViewModel to a BlockedUserItem row for the block list table.
    /// </summary>
    internal class BlockListBindings : DataViewBindingEx
    {
        public BlockListBindings(IUiFactory uiFactory)
        {
            Bind<BlockedUserViewModel, BlockedUserItem>();

            // Rows come from the UI factory (it keeps no cache of its own); the table may reuse a
            // view across rows, so SetData must fully overwrite any earlier row's state.
            RegisterViewFactory(() => uiFactory.Create<BlockedUserItem>());
        }
    }
}
