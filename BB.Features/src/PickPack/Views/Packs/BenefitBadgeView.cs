/*
 * Shows a numeric amount on a badge by writing it as a comma-separated string into the amount_tf
 * text node, which is looked up once at construction.
 */
using BB.Assets;
using BB.Features.PickPack.Views.Packs;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.MonosyneExt;

namespace BB.Features.PickPack.Views.Packs
{
    internal class BenefitBadgeView : UiControl, IBenefitBadgeView
    {
        private readonly AbstractTextRendererNode _amountText;

        public BenefitBadgeView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _amountText = rootNode.FindById<AbstractTextRendererNode>("amount_tf");
        }

        public void SetAmount(int amount)
        {
            // If the lookup left the field null, the null-conditional call makes SetAmount do
            // nothing.
            _amountText?.SetText(amount.ToCommaSeparatedString());
        }
    }
}
