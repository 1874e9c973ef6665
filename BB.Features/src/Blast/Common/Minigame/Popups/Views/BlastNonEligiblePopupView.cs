/*
 * Popup for a player who is not eligible. It shows an eligibility progress bar, raises events for
 * the buy-extra-picks and rules buttons, and closes with Unit.Nothing from the back-to-game
 * button. The root node is passed through WrapByStateDependsOnAspectRatioNode before the base
 * class gets it, so every lookup below runs on the wrapped tree. SetupSkinAsync adds a themed
 * sprite into the "bar_ph" container through the injected command.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Blast.Common.Factories;
using BB.Features.Blast.Common.Minigame.Popups.Views.Common;
using BB.Features.Models;
using BB.Features.Utils;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Blast.Common.Minigame.Popups.Views
{
    internal class BlastNonEligiblePopupView : BlastHidablePopupViewBase, IBlastNonEligiblePopupView
    {
        /// <summary>
        /// Both events start with an empty handler, so the button lambdas can invoke them even when
        /// nobody has subscribed.
        /// </summary>
        public event Action BuyExtraPicksClicked = () => { };
        public event Action RulesButtonClicked = () => { };
        
        private readonly IAddBlastSpriteNodeCommand _addBlastSpriteNodeCommand;
        private readonly ProgressBarNode _eligibilityProgressNode;

        public BlastNonEligiblePopupView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IAddBlastSpriteNodeCommand addBlastSpriteNodeCommand)
            : base(rootNode.WrapByStateDependsOnAspectRatioNode("not_eligible", "not_eligible_screen", true), contentManager)
        {
            _addBlastSpriteNodeCommand = addBlastSpriteNodeCommand;
            _eligibilityProgressNode = _rootNode.FindById<ProgressBarNode>("progress")
                .VerifyElementNotNull("progress");
            // Each required node is checked with VerifyElementNotNull, tagged with its id, while
            // the view is being built.
            _rootNode.FindById<AbstractButtonNode>("btn_buy_picks")
                .VerifyElementNotNull("btn_buy_picks")
                .Clicked += () => BuyExtraPicksClicked();
            _rootNode.FindById<AbstractButtonNode>("btn_rules")
                .VerifyElementNotNull("btn_rules")
                .Clicked += () => RulesButtonClicked();
            HandleCloseButton(_rootNode.FindById<AbstractButtonNode>("btn_back_to_game")
                .VerifyElementNotNull("btn_back_to_game"), Unit.Nothing);
        }

        public Task SetupSkinAsync(ResourceInfoModel resourceInfo, CancellationToken cancellationToken)
        {
            return AddSpriteNodeAsync(
                containerId: "bar_ph",
                resourceType: BlastResourceType.MinigameProgressNonEligible,
                resourceInfo,
                cancellationToken);
        }
        
        public void SetProgress(int progress)
        {
            // No clamping is done here; the value goes straight to the bar's numeric component.
            _eligibilityProgressNode.Numeric.Value = progress;
        }
        
        /// <summary>
        /// Looks up the placeholder container on every call and hands it, with the resource type
        /// and token, to the sprite command; the returned task is the command's own task.
        /// </summary>
        private Task AddSpriteNodeAsync(
            string containerId,
            BlastResourceType resourceType,
            ResourceInfoModel resourceInfo,
            CancellationToken cancellationToken)
        {
            var container = _rootNode
                .FindById<ContainerNode>(containerId)
                .VerifyElementNotNull(containerId);
                
            return _addBlastSpriteNodeCommand.ExecuteAsync(container, resourceType, resourceInfo, cancellationToken);
        }
    }
}
