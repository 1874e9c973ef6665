/*
 * Fills one wheel wedge with a reward and clears it for reuse. FillInitialValues adds the reward
 * entity's background and takes the amount nodes from it when present. It then places the reward
 * view in one of three holders: amount rewards, UI-style rewards, or other rewards. Reset makes
 * the same three-way choice to remove and dispose those nodes, then looks the amount nodes up on
 * the wedge again. ShowPrsMultiplicationAnimation plays the star effect and swaps in the final
 * amount; it requires FillInitialValues to have run first.
 */
using System;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.DailyWheel.Views
{
    public class WedgeView
    {
        /// <summary>
        /// Amounts of 10000 or more get thousands separators; 9999 is shown as is.
        /// </summary>
        private const int ThresholdTextModeValue = 10000;
        
        private const string AmountTextId = "amount_txt";
        private const string AmountTextStatesId = "amountMC";
        
        private readonly ContainerNode _wedge;
        private readonly ContainerNode _rewardHolder;
        private readonly ContainerNode _collectionHolder;
        private readonly ContainerNode _rotatedRectangularRewardHolder;
        private readonly IControlComponentHolder _prsApplyingStarsStates;
        private readonly ContainerNode _prsApplyingStarsContainer;
        private AbstractTextRendererNode _amountText;
        private IControlComponentHolder _amountTextStates;
        private WedgeRewardEntity _rewardEntity;

        public WedgeView(ContainerNode wedge, AbstractNode wedgeHolder)
        {
            _wedge = wedge;
            // These lookups are unverified and may yield null; CheckAndUpdateAmountNodes can
            // replace them with nodes from the reward background.
            _amountText = wedge.FindById<AbstractTextRendererNode>(AmountTextId);
            _amountTextStates = wedge.FindById<IControlComponentHolder>(AmountTextStatesId);
            _rewardHolder = wedgeHolder.FindByIdAndVerify<ContainerNode>("reward_ph");
            _collectionHolder = wedgeHolder.FindByIdAndVerify<ContainerNode>("collection_ph");
            _rotatedRectangularRewardHolder = wedgeHolder.FindByIdAndVerify<ContainerNode>("rotated_rectangular_reward_ph");
            // The same "stars" node is fetched twice: as a state holder to switch states, and as a
            // container to wait for its events.
            _prsApplyingStarsStates = wedgeHolder.FindByIdAndVerify<IControlComponentHolder>("stars");
            _prsApplyingStarsContainer = wedgeHolder.FindByIdAndVerify<ContainerNode>("stars");
        }

        public bool Visible => _wedge.Visible;

        public void FillInitialValues(WedgeRewardEntity rewardEntity, bool wasTierLevelChanged)
        {
            // Kept so Reset and the animation act on the same views that were added here.
            _rewardEntity = rewardEntity;
            _wedge.AddChild(_rewardEntity.WedgeBackground);
            // Amount nodes inside the reward background, if present, override the ones found on
            // the wedge.
            CheckAndUpdateAmountNodes();
            
            IContentView rewardNode = _rewardEntity.RewardView;
            // Hidden by default; only the amount branch shows it again.
            _amountText.Hidden = true;
            if (_rewardEntity.IsRewardWithAmountText())
            {
                _rewardHolder.AddWithScaling(rewardNode);
                // After a tier change the initial amount is shown, so the animation can later
                // write the final one; otherwise the final amount appears at once.
                FillRewardAmount(wasTierLevelChanged ? _rewardEntity.InitialAmountValue : _rewardEntity.FinalAmountValue);
                _amountText.Hidden = false;
            }
            else if (_rewardEntity.Model.IsStyleUi())
            {
                _rotatedRectangularRewardHolder.AddChild(rewardNode);
            }
            else
            {
                // A reward view with a zero-size bounding rect is given the collection holder's
                // rect before it is added with scaling.
                if (rewardNode.Content.BoundingRect.IsZero())
                {
                    rewardNode.Content.BoundingRect = _collectionHolder.BoundingRect;
                }

                _collectionHolder.AddWithScaling(rewardNode);
            }
        }
        
        /// <summary>
        /// With no reward filled, this only re-reads the amount nodes. Otherwise it must take the
        /// same branch as FillInitialValues, because each holder contains only the view that branch
        /// added.
        /// </summary>
        public void Reset()
        {
            if (_rewardEntity != null)
            {
                _wedge.RemoveChild(_rewardEntity.WedgeBackground, ComponentRemoveMode.Dispose);
                if (_rewardEntity.IsRewardWithAmountText())
                {
                    // Null-conditional because the unverified lookup may have found nothing.
                    _amountText?.SetText(string.Empty);
                    _rewardHolder.RemoveChild(_rewardEntity.RewardView, ComponentRemoveMode.Dispose);    
                }
                else if (_rewardEntity.Model.IsStyleUi())
                {
                    _rotatedRectangularRewardHolder.RemoveChild(_rewardEntity.RewardView, ComponentRemoveMode.Dispose);
                }
                else
                {
                    _collectionHolder.RemoveChild(_rewardEntity.RewardView, ComponentRemoveMode.Dispose);
                }

                _rewardEntity = null;
            }
            
            // Re-reading from the wedge drops any override taken from the background that was just
            // disposed.
            _amountText = _wedge.FindById<AbstractTextRendererNode>(AmountTextId);
            _amountTextStates = _wedge.FindById<IControlComponentHolder>(AmountTextStatesId);
        }
        
        /// <summary>
        /// Does nothing unless IsRewardPrsAffected is true. Otherwise it turns the stars on, waits
        /// for their "reach_value" event and plays the "increase" state. It then writes the final
        /// amount for amount rewards and switches to "decrease".
        /// </summary>
        public async void ShowPrsMultiplicationAnimation()
        {
            if(!_rewardEntity.IsRewardPrsAffected())
            {
                return;
            }

            _prsApplyingStarsStates.ToState("stars_on");
            await _prsApplyingStarsContainer.WaitUntilEventTriggeredAsync("reach_value");
            await _amountTextStates.ToStateAsync("increase");
            if(_rewardEntity.IsRewardWithAmountText())
            {
                FillRewardAmount(_rewardEntity.FinalAmountValue);
            }

            _amountTextStates.ToState("decrease");
        }

        private static TextModes GetTextMode(long amount)
        {
            return amount >= ThresholdTextModeValue
                ? TextModes.SeparatedThousands
                : TextModes.AsIs;
        }

        /// <summary>
        /// Picks the text mode from the amount's size, then replays the "appearance" state so each
        /// new value animates in.
        /// </summary>
        private void FillRewardAmount(long amount)
        {
            var textMode = GetTextMode(amount);
            _amountText.SetText(NumberConverter.ToString(amount, textMode));
            
            _amountTextStates.ToState("appearance");
        }
        
        /// <summary>
        /// Only non-null lookups overwrite the fields, so a background without these nodes keeps
        /// the wedge's own.
        /// </summary>
        private void CheckAndUpdateAmountNodes()
        {
            var amountTextNode = _rewardEntity.WedgeBackground.Content.FindById<AbstractTextRendererNode>(AmountTextId);
            if (amountTextNode != null)
            {
                _amountText = amountTextNode;
            }

            var amountTextStateHolder = _rewardEntity.WedgeBackground.Content.FindById<IControlComponentHolder>(AmountTextStatesId);
            if (amountTextStateHolder != null)
            {
                _amountTextStates = amountTextStateHolder;
            }
        }
    }
}
