/*
 * Wraps a loaded scene node as the copy-ID view. The constructor finds the copy button and the
 * "copied_states" animation holder by ID and builds the ID label from the same root. Each button
 * click first switches the animation to "animate" and then raises CopyButtonClicked.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.User.CopyBingoId.Views
{
    public class CopyBingoIdView : UiControl, ICopyBingoIdView
    {
        private readonly IControlComponentHolder _animationCopy;

        /// <summary>
        /// Starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event Action CopyButtonClicked = () => { };

        public CopyBingoIdView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            var copyIdButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("copy_id_btn");
            _animationCopy = _rootNode.FindByIdAndVerify<IControlComponentHolder>("copied_states");

            IdLabelComponent = new IdLabelComponent(rootNode);

            copyIdButton.Clicked += OnCopyButtonClicked;
        }

        public ILabelComponent IdLabelComponent { get; }

        private void OnCopyButtonClicked()
        {
            _animationCopy.ToState("animate");
            CopyButtonClicked();
        }
    }
}
