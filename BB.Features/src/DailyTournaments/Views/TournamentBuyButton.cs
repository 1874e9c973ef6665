/*
 * Wraps a purchase button scene whose nodes are resolved in InitializeComponents, and lets callers
 * append a localized coins word to the button's call-to-action label. UpdateText reads the label
 * node found there, so that lookup has to run before the first UpdateText call.
 */
namespace BB.Features.DailyTournaments.Views
{
    using BB.Assets;
    using BB.Features.Communication.StaticData;
    using BB.MonosyneExt;
    using Monosyne.Content;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using PackageAttributes;

    [SceneResource("builtin/features/tournaments/start", "button_purchase.object")]
    public class TournamentBuyButton : UiControl, ITournamentBuyButton
	{
        private ControlNode _purchaseProduct_tournament;
        private ControlNode _mc_content;
        private ButtonNode _button_purchase;
        private BitmapTextNode _tf_cta;

		public TournamentBuyButton(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
		{
        }

        public void UpdateText()
        {
            // The label's current text is the base, so the result is the old text, a space and the
            // localized coins text: a label reading "500" with a coins text of "Coins" becomes
            // "500 Coins".
            string ctaText = _tf_cta.TextRenderer.Text;
            string textWithCoins = ctaText + " " + LanguageManager.GetText(TextId.Coins);
            _tf_cta.SetText(textWithCoins);
        }

        private void Button_purchase_Up1()
        {
            _button_purchase.StateMachine.SendEvent("up1");
        }

        private System.Threading.Tasks.Task Button_purchase_Up1_Async()
        {
            return SendEventAsync(_button_purchase, "up1");
        }

        protected override void InitializeComponents()
        {
            // Each lookup searches inside the node found by the previous one. The scene therefore
            // needs the nesting purchaseProduct_tournament, then mc_content, then button_purchase,
            // then tf_cta.
            _purchaseProduct_tournament = _rootNode
                .FindById<ControlNode>("purchaseProduct_tournament");
            _mc_content = _purchaseProduct_tournament
                .FindById<ControlNode>("mc_content");
            _button_purchase = _mc_content
                .FindById<ButtonNode>("button_purchase");
            _tf_cta = _button_purchase
                .FindById<BitmapTextNode>("tf_cta");
            // The base call runs after all four fields are assigned.
            base.InitializeComponents();
        }
	}
}
