/*
 * Shows one sticker in the album. The base StickerView sets the name, the icon and the card type,
 * and this class adds a shadow copy of the name, paired rarity containers and a new-card
 * indication. AddIcon has to be called before SetType, because SetType passes the collected flag
 * on to IconView.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.PickPack.Views.Cards
{
    internal class AlbumStickerView : StickerView, IAlbumStickerView
    {
        /// <summary>
        /// Second text node that carries the same name as the main label, so the two always show
        /// the same string.
        /// </summary>
        private readonly AbstractTextRendererNode _nameShadowTextNode;

        private readonly IControlComponentHolder _rarityShadowStates;

        private readonly IControlComponentHolder _rarityStates;

        private readonly IControlComponentHolder _cardStates;

        public AlbumStickerView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _nameShadowTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("name_shadow_tf");
            _rarityShadowStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("rarity_shadow_cont");
            _rarityStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("rarity_cont");
            _cardStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("card_cont");
        }

        /// <summary>
        /// Collected stickers go to "normal" and others to "shadow". The same flag goes to the
        /// icon, so the card and the icon stay in step.
        /// </summary>
        public void SetType(bool isCollected)
        {
            StateUtils.ToState(StickerTypeStates, isCollected ? "normal" : "shadow");
            IconView.SetType(isCollected);
        }

        public void SetNewIndicationState(bool isNew)
        {
            StateUtils.ToState(_cardStates, isNew ? "show_animation" : "default");
        }

        public override void SetName(string name)
        {
            _nameShadowTextNode.SetText(name);
            base.SetName(name);
        }

        /// <summary>
        /// Both rarity containers go to the same state name. For example, rarity 3 moves both to
        /// "rarity_3".
        /// </summary>
        public override void SetRarity(int rarity)
        {
            StateUtils.ToState(_rarityShadowStates, $"rarity_{rarity}");
            StateUtils.ToState(_rarityStates, $"rarity_{rarity}");
        }
    }
}
