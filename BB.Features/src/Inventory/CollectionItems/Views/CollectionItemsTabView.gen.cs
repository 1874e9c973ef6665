/*
 * Binds the view's scene nodes to typed fields: InitializeComponents looks each node up by its id,
 * mostly under the root node, and then hands over to the base initialisation.
 */
using BB.Assets;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Inventory.CollectionItems.Views
{
    public partial class CollectionItemsTabView
    {
        /// <summary>
        /// These fields hold null until InitializeComponents assigns them, so no member that uses
        /// them can run earlier.
        /// </summary>
        private ButtonNode _button_return;
        private ControlNode _title;
        private ControlNode _subheader;
        private ControlNode _stars_indicator_ph;
        private ControlNode _text_rewards_variants;
        private ControlNode _size_for_dauber_and_frame;
        /// <summary>
        /// These are three alternative grid containers, and GetPlaceholder returns one of them for
        /// each CollectionSize.
        /// </summary>
        private ControlNode _collections_cont_6;
        private ControlNode _collections_cont_12;
        private ControlNode _collections_cont_18;
        private ControlNode _rewards_container;
        private ControlNode _buttons_placeholder;
        private ControlNode _completion_placeholder;
        private BitmapTextNode _text_title;
        private BitmapTextNode _text_subheader;

        protected override void InitializeComponents()
        {
            this._button_return = this._rootNode.FindById<ButtonNode>("button_return");
            this._title = this._rootNode.FindById<ControlNode>("title");
            this._subheader = this._rootNode.FindById<ControlNode>("subheader");
            this._stars_indicator_ph = this._rootNode.FindById<ControlNode>("stars_indicator_ph");
            this._text_rewards_variants = this._rootNode.FindById<ControlNode>("text_rewards_variants");
            this._size_for_dauber_and_frame = this._rootNode.FindById<ControlNode>("size_for_dauber_and_frame");
            this._collections_cont_6 = this._rootNode.FindById<ControlNode>("collections_cont_6");
            this._collections_cont_12 = this._rootNode.FindById<ControlNode>("collections_cont_12");
            this._collections_cont_18 = this._rootNode.FindById<ControlNode>("collections_cont_18");
            this._rewards_container = this._rootNode.FindById<ControlNode>("rewards_container");
            this._buttons_placeholder = this._rootNode.FindById<ControlNode>("buttons_placeholder");
            this._completion_placeholder = this._rootNode.FindById<ControlNode>("completion_placeholder");
            // The two text nodes are searched under their parent title and subheader nodes, so
            // those parents must be assigned first.
            this._text_title = this._title.FindById<BitmapTextNode>("text_title");
            this._text_subheader = this._subheader.FindById<BitmapTextNode>("text_subheader");
            // Base initialisation runs last, after every field here has been assigned.
            base.InitializeComponents();
        }
    }
}
