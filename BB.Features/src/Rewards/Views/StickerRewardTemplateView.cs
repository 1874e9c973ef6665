/*
 * Frames one sticker view inside a template. SetSticker styles the surrounding nodes from a
 * StickerViewModel and parents the sticker under the placeholder. RemoveSticker detaches the
 * sticker so the template can take another. Only one sticker may be held at a time, and
 * _stickerView tracks it.
 */
using System;
using BB.Assets;
using BB.Features.Albums.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Rewards.Views
{
    public class StickerRewardTemplateView : UiControl, IStickerRewardTemplateView
    {
        private readonly ContainerNode _placeholder;
        private IContentView _stickerView;

        public StickerRewardTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Resolved in the constructor, so ContainerSize can be read as soon as the control
            // exists.
            _placeholder = _rootNode.FindById<ContainerNode>("sticker_placeholder");
        }

        public Size ContainerSize => _placeholder.BoundingRect.Size();

        public void SetSticker(IContentView stickerView, StickerViewModel viewModel)
        {
            // The check runs before any styling, so a rejected call leaves the nodes unchanged; to
            // swap stickers, call RemoveSticker first.
            if (_stickerView != null)
                throw new InvalidOperationException("Sticker already set!");

            // Each decoration node is optional, and the null-conditional calls skip any id that is
            // absent. State names are built from the model, e.g. a SetId of 4 selects "set_4".
            var starsView = _rootNode.FindById<Monosyne.Scene.Components.IControlComponentHolder>("stars");
            starsView?.ToState($"set_{viewModel.Rarity}");

            var bgView = _rootNode.FindById<Monosyne.Scene.Components.IControlComponentHolder>("bgs");
            bgView?.ToState($"set_{viewModel.SetId}");

            var shadowView = _rootNode.FindById<Monosyne.Scene.Components.IControlComponentHolder>("shadow");
            shadowView?.ToState("shadow");

            var bgStarsView = _rootNode.FindById<Monosyne.Scene.Components.IControlComponentHolder>("bg_stars");
            bgStarsView?.ToState(viewModel.IsTradable ? "tradable" : "untradable");

            var stickerNumberView = _rootNode.FindById<AbstractTextRendererNode>("sticker_number");
            stickerNumberView?.SetText($"#{viewModel.StickerIndex}");

            _stickerView = stickerView;
            _placeholder.AddChild(stickerView);
        }

        /// <summary>
        /// Returns the detached view, or null when none was set, so the caller holds it afterwards
        /// and can reuse it.
        /// </summary>
        public IContentView RemoveSticker()
        {
            var currentStickerView = _stickerView;
            if (_stickerView != null)
            {
                _placeholder.RemoveChild(_stickerView);
                _stickerView = null;
            }

            return currentStickerView;
        }
    }
}
