/*
 * Shared base for sticker cards. It finds the card type states, the name label and the icon
 * placeholder. Subclasses drive StickerTypeStates and decide how rarity is shown.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.PickPack.Views.Cards
{
    internal abstract class StickerView : UiControl, IStickerView
    {
        protected readonly IControlComponentHolder StickerTypeStates;

        private readonly AbstractTextRendererNode _nameTextNode;

        private readonly ContainerNode _stickerPlaceholder;

        /// <summary>
        /// Null until AddIcon runs. Subclasses that read it depend on that call coming first.
        /// </summary>
        protected IStickerIconView IconView;

        protected StickerView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            StickerTypeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("card_type");
            _nameTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("name_tf");
            _stickerPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("sticker_ph");
        }

        public virtual void SetName(string name)
        {
            _nameTextNode.SetText(name);
        }

        public abstract void SetRarity(int rarity);

        /// <summary>
        /// Stores the icon for subclasses and adds it to the placeholder with AddWithScaling.
        /// </summary>
        public void AddIcon(IStickerIconView view)
        {
            IconView = view;
            _stickerPlaceholder.AddWithScaling(view);
        }
    }
}
