/*
 * Drives a purchasable pack tile: the price with an optional crossed-out promo price, a timed
 * extra-reward badge, a rarity progress bar with a star, and optional purchase and info buttons.
 * The constructor resolves the named child nodes, creates two countdowns on the root node's frame
 * pulse and forwards button clicks to this view's events. Each promo method starts a countdown and
 * switches a state holder, and that countdown's Stopped handler switches the holder back to its
 * default; ResetPromos and OnDispose undo both. Progress is either set at once through
 * UpdateProgress or animated by the action from GetProgressUpdatedAction, which first waits out
 * the rarity fly.
 */
using System;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Utils;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.PickPack.Views.Packs
{
    internal class PackView : PackViewBase, IPackView
    {
        private readonly IControlComponentHolder _starStates;
        private readonly IControlComponentHolder _extraRewardBadgeStates;
        private readonly IControlComponentHolder _rarityProgressStates;
        private readonly IControlComponentHolder _priceTypeStates;
        private readonly IControlComponentHolder _packStates;

        private readonly AbstractTextRendererNode  _oldPriceText;
        private readonly AbstractTextRendererNode  _newPriceText;
        /// <summary>
        /// Both countdowns run on the root node's frame pulse; their Stopped handlers put the price
        /// and badge states back to normal.
        /// </summary>
        private readonly Countdown _promoPriceCountdown;
        private readonly Countdown _extraRewardCountdown;

        /// <summary>
        /// Both buttons are optional: they are found with FindById rather than FindByIdAndVerify,
        /// so every use checks them for null.
        /// </summary>
        private readonly AbstractButtonNode _purchaseButtonNode;
        private readonly AbstractButtonNode _infoButtonNode;

        public PackView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _starStates         = rootNode.FindByIdAndVerify<IControlComponentHolder>("star");
            _rarityProgressStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("progress_item");

            _packStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("pack_cont");
            _extraRewardBadgeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("extra_reward_badge");
            _priceTypeStates        = rootNode.FindByIdAndVerify<IControlComponentHolder>("pack_price");

            _newPriceText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("price_new_tf");
            _oldPriceText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("price_old_tf");

            // The rarity fly lands on the same "heart_fly_finish" node that the base class exposes
            // as RarityConversionNode.
            RarityDestinationNode = _rootNode.FindByIdAndVerify<ContainerNode>("heart_fly_finish");

            _promoPriceCountdown   = new Countdown(rootNode.GetFramePulse());
            _extraRewardCountdown = new Countdown(rootNode.GetFramePulse());

            BadgeRewardComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_ph");

            _purchaseButtonNode   = rootNode.FindById<AbstractButtonNode>("pack_btn");
            if (_purchaseButtonNode != null)
            {
                // Passes this view along, so a listener shared by several packs can tell which
                // pack was clicked.
                _purchaseButtonNode.Clicked += () => { PurchaseButtonClicked.Invoke(this); };
            }
            
            _infoButtonNode = rootNode.FindById<AbstractButtonNode>("info_btn");
            if (_infoButtonNode != null)
            {
                _infoButtonNode.Clicked += () => { InfoButtonClicked.Invoke(); };
            }
        }

        public AbstractNode           RarityDestinationNode { get; }
        public IRewardsComponent BadgeRewardComponent { get; }
        public int             Id                    { get; set; }

        /// <summary>
        /// Starting the events as empty lambdas lets the constructor's click handlers call Invoke
        /// with no null check, even when nobody has subscribed.
        /// </summary>
        public event Action<IPackView> PurchaseButtonClicked = a => { };
        public event Action InfoButtonClicked = () => { };

        /// <summary>
        /// Sets BlockEvents only on the buttons that exist; UnblockButtons reverses it with the
        /// same null checks.
        /// </summary>
        public void BlockButtons()
        {
            if (_purchaseButtonNode != null)
            {
                _purchaseButtonNode.BlockEvents = true;
            }

            if (_infoButtonNode != null)
            {
                _infoButtonNode.BlockEvents = true;
            }
        }

        public void UnblockButtons()
        {
            if (_purchaseButtonNode != null)
            {
                _purchaseButtonNode.BlockEvents = false;
            }
            
            if (_infoButtonNode != null)
            {
                _infoButtonNode.BlockEvents = false;
            }
        }
        
        /// <summary>
        /// Show and Hide switch the pack state directly, while GetShowAction and GetHideAction
        /// return actions for the same states so they can be placed in a sequence.
        /// </summary>
        public void Show()
        {
            _packStates.ToState("pack_show");
        }

        public void Hide()
        {
            _packStates.ToState("pack_hide");
        }

        public AbstractAction GetShowAction()
        {
            return _packStates.ChangeStateAndWait("pack_show");
        }

        public AbstractAction GetHideAction()
        {
            return _packStates.ChangeStateAndWait("pack_hide");
        }

        /// <summary>
        /// The rarity number is part of the state name, so rarity 3 selects "heart_3_land"; the
        /// holder needs one such state for each rarity passed in.
        /// </summary>
        public AbstractAction GetRarityLandAction(int rarity)
        {
            return _rarityProgressStates.ChangeStateAndWait(string.Format("heart_{0}_land", rarity));
        }

        /// <summary>
        /// An empty interval first waits rarityFlyDurationMs, then the progress update runs
        /// alongside the star state. If newProgress is null, only the star plays. Otherwise the bar
        /// animates to newProgress over updateDurationMs while the label counts up from the bar's
        /// value; for example, a bar at 4 and newProgress 7 counts the label from 4 to 7 as the bar
        /// fills.
        /// </summary>
        public AbstractAction GetProgressUpdatedAction(int? newProgress, float rarityFlyDurationMs, float updateDurationMs)
        {

            AbstractAction progressAction;
            if (newProgress != null)
            {
                // Read when the action is built and truncated to int, so the label starts from the
                // bar value at that moment.
                var currentProgress = (int)ProgressBar.Numeric.Value;
                progressAction = new Parallel(
                    new AnimateProgressBarValueAction(ProgressBar,
                                                      newProgress.Value,
                                                      updateDurationMs,
                                                      MathHelper.LinearFloatInterpolationDelegate),
                    new AnimateTextLabelIntValueAction(ProgressBarCurrentValueText,
                                                       currentProgress,
                                                       newProgress.Value,
                                                       updateDurationMs,
                                                       MathHelper.LinearIntInterpolationDelegate
                    )
                );
            }
            else
            {
                progressAction = new EmptyIntervalAction();
            }

            return new Sequence(
                new EmptyIntervalAction(rarityFlyDurationMs),
                new Parallel(
                    progressAction,
                    _starStates.ChangeStateAndWait("show_star")
                )
            );
        }

        /// <summary>
        /// An end time at or before Time.Now leaves the badge hidden and starts no countdown. The
        /// handler is attached before Start, so a Stopped event from the countdown reaches it.
        /// </summary>
        public void ShowExtraRewardBadge(DateTime endTime)
        {
            if (endTime <= Time.Now)
            {
                return;
            }   
            
            _extraRewardCountdown.Stopped += OnExtraRewardCountdownStopped;
            _extraRewardCountdown.Start(endTime);
            _extraRewardBadgeStates.ToState("show");
        }

        /// <summary>
        /// After the same expiry check, the price switches to the "cross" state and the new price
        /// text shows newPrice, while the old price text keeps the value SetPrice wrote.
        /// </summary>
        public void EnablePromoPrice(int newPrice, DateTime endTime)
        {
            if (endTime <= Time.Now)
            {
                return;
            }
            
            _promoPriceCountdown.Stopped += OnPromoPriceCountdownStopped;
            _promoPriceCountdown.Start(endTime);
            _priceTypeStates.ToState("cross");
            _newPriceText.SetText(newPrice.ToString());
        }

        /// <summary>
        /// The old price text gets the plain ToString form, and the base writes the comma-separated
        /// form to its own price text.
        /// </summary>
        public override void SetPrice(int price)
        {
            _oldPriceText.SetText(price.ToString());
            base.SetPrice(price);
        }

        /// <summary>
        /// A null argument leaves its label alone and keeps the bar's value or max; for example,
        /// UpdateProgress(null, 10) keeps the current value and changes only the max to 10. The
        /// minimum is reset to 0 each time.
        /// </summary>
        public void UpdateProgress(int? current, int? max)
        {
            if (current != null)
            {
                ProgressBarCurrentValueText.SetText(current.ToString());
            }

            if (max != null)
            {
                ProgressBarMaxValueText.SetText(max.ToString());
            }

            ProgressBar.Numeric.SetValues(0, current ?? ProgressBar.Numeric.Value, max ?? ProgressBar.Numeric.Max);
        }

        /// <summary>
        /// Returns the badge and price states to their defaults and resets both countdowns before
        /// the base removes the benefit badge.
        /// </summary>
        public override void ResetPromos()
        {
            _extraRewardBadgeStates.ToState("default");
            _priceTypeStates.ToState("normal");
            _extraRewardCountdown.Reset();
            _promoPriceCountdown.Reset();
            base.ResetPromos();
        }

        /// <summary>
        /// Detaches the Stopped handlers before disposing the countdowns, then lets the base finish
        /// disposal.
        /// </summary>
        protected override void OnDispose()
        {
            _extraRewardCountdown.Stopped -= OnExtraRewardCountdownStopped;
            _promoPriceCountdown.Stopped -= OnPromoPriceCountdownStopped;
            _promoPriceCountdown.Dispose();
            _extraRewardCountdown.Dispose();
            base.OnDispose();
        }

        private void OnExtraRewardCountdownStopped(TimeSpan timeSpan)
        {
            _extraRewardBadgeStates.ToState("default");
        }
        
        private void OnPromoPriceCountdownStopped(TimeSpan timeSpan)
        {
            _priceTypeStates.ToState("normal");
        }
    }
}
