/*
 * A tooltip that shows the piggy credits amount with comma grouping and a price label in
 * "tf_value".
 */
using BB.Assets;
using BB.Features.Assets.Common;
using BB.Features.Models.Piggy;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.Piggy.Common.Views.TopPanel
{
    [SceneResource("dynamic/features/piggy/hud/top", "status_tooltip#.object")]
    internal class PiggyStatusTooltip : PiggyWidgetTooltip, IPiggyStatusTooltip
    {
        private readonly AbstractTextRendererNode _value;
        private readonly AbstractTextRendererNode _credits;

        public PiggyStatusTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager touchTranslator)
            : base(rootNode, contentManager, touchTranslator)
        {
            _value = rootNode.FindById<AbstractTextRendererNode>("tf_value");
            _credits = rootNode.FindById<AbstractTextRendererNode>("credits");
        }

        /// <summary>
        /// Only the "tf_value" text node decides whether the formatted price fits; the check is
        /// based on that node alone.
        /// </summary>
        public bool CanDisplayFormattedPrice(string formattedPrice, FontName fontName)
        {
            return _value.CanShowText(formattedPrice);
        }

        public void SetStatusText(int creditsAmount, string priceLabel)
        {
            _credits.ChangeText(creditsAmount.ToCommaSeparatedString());
            _value.ChangeText(priceLabel);
        }

        /// <summary>
        /// The currency code is passed straight through as the price label, so the label shows the
        /// code and not a formatted price.
        /// </summary>
        public void SetData(PiggyInfoModel info, string currencyCode)
        {
            SetStatusText(info.CreditsAmount, currencyCode);
        }
    }
}
