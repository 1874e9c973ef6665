/*
 * Fills a text field from a reward-service lookup and, when the layout allows it, rearranges the
 * text next to a boost icon. Both public entry points run the same steps. They call the reward
 * service with the component's method, property and parameter. If the call succeeds they
 * substitute the integer result into the template, pass the text to the caller's setter, and then
 * restructure the node tree. If the lookup fails, neither the text nor the icon is touched.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

using BB.Assets;
using BB.MonosyneExt;
using BB.Features.FeaturedSystem.Modules.TrsTextField.Components;
using BB.Features.OneReward;

using JetBrains.Annotations;

using Monosyne;
using Monosyne.Layouts.Segments;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

using XLog;


namespace BB.Features.FeaturedSystem.Modules.TrsTextField.Views
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    internal class TrsTextComponentPresenter : ITrsTextComponentPresenter
    {
        private static readonly Logger Log = FeaturedSystemFeature.GetLogger(nameof(TrsTextComponentPresenter));
        private readonly IOneRewardService _oneRewardService;
        private readonly IOneRewardTierViewFactory _tierViewFactory;

        public TrsTextComponentPresenter(IOneRewardService oneRewardService, IOneRewardTierViewFactory tierViewFactory)
        {
            _oneRewardService = oneRewardService;
            _tierViewFactory = tierViewFactory;
        }

        /// <summary>
        /// Does all its work synchronously and returns an already completed task, so awaiting it
        /// adds no delay.
        /// </summary>
        public Task PresentTrsViewAsync(ContainerNode node,
                                        Action<string> setTextAction,
                                        TrsTextComponent component,
                                        CancellationToken token)
        {
            if (_oneRewardService.TryExecute(component.Method, component.Property, component.Parameter, out var data))
            {
                // Convert.ToInt32 throws if the returned data is not convertible to an int or is
                // out of int range, so a bad lookup result fails here before any text is set.
                var rewardValue = Convert.ToInt32(data);
                // The escaped pattern matches the literal "[x]", and IgnoreCase also matches
                // "[X]". Every occurrence is replaced: for example "Get [X] points, [x] max" gets
                // the same formatted value in both places.
                var text = Regex.Replace(component.Text,
                                         "\\[x\\]",
                                         rewardValue.ToCommaSeparatedString(),
                                         RegexOptions.IgnoreCase);
                setTextAction(text);

                // The icon layout runs only after the text has been set, so if the layout fails
                // the caller still shows the substituted text.
                SetupTrsIcon(node, component);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Same lookup and substitution as PresentTrsViewAsync, exposed as a synchronous call for
        /// callers that don't await.
        /// </summary>
        public void Setup(ContainerNode node, Action<string> setupTextAction, TrsTextComponent component)
        {
            if (_oneRewardService.TryExecute(component.Method, component.Property, component.Parameter, out var data))
            {
                var rewardValue = Convert.ToInt32(data);
                var text = Regex.Replace(component.Text,
                                         "\\[x\\]",
                                         rewardValue.ToCommaSeparatedString(),
                                         RegexOptions.IgnoreCase);
                setupTextAction(text);

                SetupTrsIcon(node, component);
            }
        }

        /// <summary>
        /// A node without a "prsBounds" child gets no layout change and keeps its text where it is.
        /// Only ArgumentNullException is caught and logged. Any other exception, such as the
        /// ArgumentOutOfRangeException from ToOneRewardBoostType, reaches the caller.
        /// </summary>
        private void SetupTrsIcon(ContainerNode node, TrsTextComponent component)
        {
            var prsBounds = node.FindById<ContainerNode>("prsBounds");
            if (prsBounds == null)
            {
                return;
            }

            try
            {
                WrapAndAlign(prsBounds, node, component);
            }
            catch (ArgumentNullException ex)
            {
                Log.Error(
                    $"Failed to depict prs icon. Prs icon will not be shown. Prs points text will be shown. Prs icon type {component.ImageType}.",
                    ex);
            }
        }

        /// <summary>
        /// Builds a centred horizontal group inside prsBounds' "mc_placeholder" and gives it the
        /// same bounding rect. It adds the optional icon first and the text second, so the icon
        /// sits to the left of the text. Both existing nodes are detached from their parents and
        /// re-added as layout elements, so this method changes the node tree for good.
        /// </summary>
        private void WrapAndAlign(ContainerNode prsBounds, ContainerNode node, TrsTextComponent component)
        {
            #region Get Placeholder and allocate an Horizontal layout for the icon and text

            var iconPlaceholder = prsBounds.FindByIdAndVerify<ContainerNode>("mc_placeholder");

            var prsTextAndIconGroup = new HorizontalLayoutGroupNode(node.Game);
            prsTextAndIconGroup.LinearLayoutGroup.HorizontalAlign = SegmentAlignMode.Center;
            prsTextAndIconGroup.BoundingRect = iconPlaceholder.BoundingRect;
            iconPlaceholder.AddChild(prsTextAndIconGroup);

            #endregion Get Placeholder and allocate an Horizontal layout for the icon and text

            #region Depcit icon (View)

            // With TrsImageType.None the group holds only the text, which is then centred on its
            // own.
            if (component.ImageType != TrsImageType.None)
            {
                var view = _tierViewFactory.CreateIconViewWithBoostType(ToOneRewardBoostType(component.ImageType));
                // Moves the view's transform origin to the top-left position of its own bounding
                // rect before the view is scaled into the placeholder.
                view.Content.TransformModel.Origin = view.Content.BoundingRect.Position();
                var iconPlaceHolder = node.FindByIdAndVerify<ContainerNode>("prsImage")
                                          .FindByIdAndVerify<ContainerNode>("mc_placeholder");
                // The icon placeholder under "prsImage" is detached and then wrapped in a bounds
                // element, so it moves into the horizontal group together with the icon view it
                // now holds.
                iconPlaceHolder.RemoveFromParent();
                iconPlaceHolder.AddWithScaling(view);

                var boundsElementNode = new BoundsLayoutElementNode(node.Game, 1);
                boundsElementNode.SetContentAsChild(iconPlaceHolder);
                prsTextAndIconGroup.AddLayoutElementAsChild(boundsElementNode);
            }

            #endregion

            #region  Set text position

            var textRendererNode = node.FindByIdAndVerify<TtfTextNode2>("tf_text");
            // The text's position is reset to zero and its alignment set to centre, so that no
            // earlier offset carries over once the group places it.
            textRendererNode.TransformModel.Position = Vector2D.Zero;
            textRendererNode.TextRenderer.HorizontalAlignment = HAlignment.Center;
            textRendererNode.RemoveFromParent();

            var textElement = new TextLayoutElementNode(node.Game, 1);
            textElement.SetContentAsChild(textRendererNode);
            prsTextAndIconGroup.AddLayoutElementAsChild(textElement);

            #endregion
        }

        /// <summary>
        /// Only Base, X2 and X3 have a boost type. None is filtered out before this is called, and
        /// any other value throws.
        /// </summary>
        private static OneRewardBoostType ToOneRewardBoostType(TrsImageType trsImageType)
        {
            switch (trsImageType)
            {
                case TrsImageType.Base:
                    return OneRewardBoostType.Base;
                case TrsImageType.X2:
                    return OneRewardBoostType.X2;
                case TrsImageType.X3:
                    return OneRewardBoostType.X3;
                default:
                    throw new ArgumentOutOfRangeException(nameof(trsImageType), trsImageType, null);
            }
        }
    }
}
