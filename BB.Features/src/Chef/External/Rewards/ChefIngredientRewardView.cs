/*
 * Shows a chef ingredient reward by loading a remote template node and, once its view arrives,
 * filling named parts of that template from the ingredient image path and the options given at
 * construction. The constructor wires the loaded-view handler and then sets the template path.
 * Content exposes the template node to the base view, and disposal removes the handler.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Chef.Common.Indicators;
using BB.Features.Resources.Remote;
using BB.Features.Rewards;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.Rewards
{
    internal class ChefIngredientRewardView : ContentViewBase
    {
        /// <summary>
        /// Read only inside the loaded-view handler, so the values shown are those passed to the
        /// constructor.
        /// </summary>
        protected readonly ChefIngredientOptions Options;

        private readonly RemoteResourceNode<RemoteResourceContentView> _template;
        private readonly IRemoteResourceLoader _loader;
        private readonly string _ingredientPath;

        public ChefIngredientRewardView(Game game, IRemoteResourceLoader remoteResourceLoader, string templatePath, string ingredientPath, Size size,
            ChefIngredientOptions options)
        {
            _loader = remoteResourceLoader;
            _ingredientPath = ingredientPath;
            Options = options;

            _template = new RemoteResourceNode<RemoteResourceContentView>(game, remoteResourceLoader);
            _template.BoundingRect = new Rectangle(size);
            // Subscribing before Path is assigned keeps the handler in place for any load that the
            // path assignment leads to.
            _template.ViewLoaded += OnTemplateViewLoaded;
            _template.Path = templatePath;
        }

        public override ContainerNode Content => _template;

        protected override void OnDispose()
        {
            // After this the handler is no longer attached, so a template view that arrives after
            // disposal does not reach this object.
            _template.ViewLoaded -= OnTemplateViewLoaded;
            base.OnDispose();
        }

        private void OnTemplateViewLoaded(RemoteResourceContentView view)
        {
            // Each indicator receives one option value, and the image is fetched through the same
            // loader that fetched the template.
            void Update(RarityIndicator rarity, TradingIndicator trading, ImageIndicator image, AmountIndicator amount, TextIndicator text, IControlComponentHolder signature)
            {
                image.SetPath(_ingredientPath);
                text.SetText(Options.Title);
                amount.SetValue(Options.Amount);
                rarity.SetRarity(Options.Rarity);
                trading.SetTradable(Options.IsTradable);
                signature.ToStateSafe(Options.IngredientSignatureState);
            }

            // Indicators are bound by node id in the loaded content; for example, "tf_num" shows
            // the amount with an "X" prefix.
            Update(
                new RarityIndicator(view.Content, "rarity"),
                new TradingIndicator(view.Content, "tradable"),
                new ImageIndicator(view.Content, "placeholder", _loader),
                new AmountIndicator(view.Content, "tf_num", prefix: "X"),
                new TextIndicator(view.Content, "tf_title"),
                view.Content.FindById<IControlComponentHolder>("signature"));
        }
    }
}
