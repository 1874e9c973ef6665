/*
 * Shows an ID in one of two label styles found under the given root node. Setup switches the
 * "id_label" control to the "your" or "user" state and writes the ID only into the text node for
 * that state, leaving the other node's text unchanged.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.User.CopyBingoId.Views
{
    public class IdLabelComponent : ILabelComponent
    {
        private readonly IControlComponentHolder _labelControl;
        private readonly AbstractTextRendererNode _currentUserIdTextNode; 
        private readonly AbstractTextRendererNode _userIdTextNode;

        /// <summary>
        /// All three nodes are looked up once here with FindByIdAndVerify, and Setup reuses them on
        /// each call.
        /// </summary>
        public IdLabelComponent(AbstractNode rootNode)
        {
            _labelControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("id_label");
            _currentUserIdTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("text_copy_id");
            _userIdTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("text_user_id");
        }

        public void Setup(string id, bool isCurrentUser)
        {
            if (isCurrentUser)
            {
                _labelControl.ToState("your");
                _currentUserIdTextNode.SetText(id);
            }
            else
            {
                _labelControl.ToState("user");
                _userIdTextNode.SetText(id);
            }
        }
    }
}
