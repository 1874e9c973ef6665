/*
 * Builds an IShowingBehavior through fluent calls that collect two ordered lists of parts, run
 * against a popup view on show and on hide, and a chain of setup actions for the behavior itself.
 * Each With* method either adds a part tied to a view interface or adds a setup delegate that sets
 * option flags or settings. Create builds a CompoundShowingBehavior over both lists, runs the
 * setup chain on it, then appends the final show, auto-close and hide parts to the same lists it
 * passed in.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Utils.Showing.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Command;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
namespace BB.Features.Utils.Showing
{
	public class ShowingBehaviorFactory
	{
		private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;

		/// <summary>
		/// Show parts keep the order in which the With* calls were made; Create adds the built-in
		/// parts after them.
		/// </summary>
		private readonly IList<PartDescription> _showParts = new List<PartDescription>();

		private readonly IList<PartDescription> _hideParts = new List<PartDescription>();

		/// <summary>
		/// Starts as an empty delegate, so Delegate.Combine and the call in Create work even when
		/// no setup was added.
		/// </summary>
		private Action<GenericShowingBehavior> _setupFunc = delegate
		{
		};

		public ShowingBehaviorFactory(ISetupRewardsComponentCommand setupRewardsComponentCommand)
		{
			_setupRewardsComponentCommand = setupRewardsComponentCommand;
		}

		public ShowingBehaviorFactory WithSharing(Action<bool> checkCallback, bool isSharingEnabled)
		{
			// The share handler and the visibility are applied to the view when the part runs, not
			// when this method is called.
			AddShowPart(PartDescription.ForAction<IShareablePopupView>(delegate(IShareablePopupView v)
			{
				v.ShareChecked += checkCallback;
				v.SetShareVisibility(isSharingEnabled);
			}));
			return this;
		}

		public ShowingBehaviorFactory WithShownCallback(Func<Task> callback, Func<bool> condition = null)
		{
			AddShowPart(PartDescription.ForAction<IPopupViewBase>(delegate(IPopupViewBase view)
			{
				// Declared first so the handler can unsubscribe itself. It therefore runs only on
				// the first Shown after the part runs, and the condition is checked at that
				// moment, not at configuration time.
				Action onShown = null;
				onShown = async delegate
				{
					view.Shown -= onShown;
					if (condition == null || condition())
					{
						await callback();
					}
				};
				view.Shown += onShown;
			}));
			return this;
		}

		public ShowingBehaviorFactory WithShownCallback<TPopupView>(Func<TPopupView, Task> callback, Func<bool> condition = null) where TPopupView : IPopupViewBase
		{
			AddShowPart(PartDescription.ForAction<TPopupView>(delegate(TPopupView view)
			{
				Action onShown = null;
				onShown = async delegate
				{
					view.Shown -= onShown;
					if (condition == null || condition())
					{
						await callback(view);
					}
				};
				view.Shown += onShown;
			}));
			return this;
		}

		public ShowingBehaviorFactory WithRewards(IReadOnlyList<RewardModel> rewards, System.Threading.CancellationToken token)
		{
			// An async part, so rewards setup for the view's rewards component is awaited with the
			// caller's cancellation token.
			AddShowPart(PartDescription.ForAsyncFunc<IRewardComponentView>((IRewardComponentView v) => _setupRewardsComponentCommand.ExecuteAsync(v.RewardsComponent, rewards, token)));
			return this;
		}

		public ShowingBehaviorFactory WithFade(float? fadeCoeff = null)
		{
			Setup(delegate(GenericShowingBehavior b)
			{
				b.ShowOptions |= ShowingBehaviorOptions.Fade;
				b.HideOptions |= ShowingBehaviorOptions.Fade;
				if (fadeCoeff.HasValue)
				{
					b.FadeSettings = new FadeSettings(fadeCoeff.Value);
				}
			});
			return this;
		}

		public ShowingBehaviorFactory WithAnimatedFading(float? fadeCoeff = null)
		{
			Setup(delegate(GenericShowingBehavior b)
			{
				b.ShowOptions |= ShowingBehaviorOptions.FadeIn | ShowingBehaviorOptions.AnimatedShow;
				b.HideOptions |= ShowingBehaviorOptions.FadeOut | ShowingBehaviorOptions.AnimatedHide;
				if (fadeCoeff.HasValue)
				{
					b.FadeSettings = new FadeSettings(fadeCoeff.Value);
				}
			});
			return this;
		}

		public ShowingBehaviorFactory WithScale()
		{
			Setup(delegate(GenericShowingBehavior b)
			{
				b.ShowOptions |= ShowingBehaviorOptions.Scale;
			});
			return this;
		}

		public ShowingBehaviorFactory WithHidingPart(Func<Task> onHidingFunc)
		{
			// The part takes any view and ignores it, running the given function on hide.
			AddHidePart(new PartDescription((object _) => onHidingFunc()));
			return this;
		}

		public ShowingBehaviorFactory WithCancelOnTapOutside(CancelOnTapOutsideSettings cancelOnTapOutsideSettings = null)
		{
			Setup(delegate(GenericShowingBehavior b)
			{
				// Null settings fall back to ShowingBehaviorHelper's defaults.
				b.CancelOnTapOutsideSettings = cancelOnTapOutsideSettings ?? ShowingBehaviorHelper.DefaultCancelOnTapOutsideSettings;
			});
			return this;
		}

		public ShowingBehaviorFactory WithSnapshot()
		{
			Setup(delegate(GenericShowingBehavior b)
			{
				b.ShowOptions |= ShowingBehaviorOptions.RenderTexture;
			});
			return this;
		}

		public ShowingBehaviorFactory Setup(Action<GenericShowingBehavior> setupFunc)
		{
			// Combine appends to the chain, so setups run in call order and later ones win on
			// shared settings. For example, WithFade(0.5f) followed by WithAnimatedFading(0.8f)
			// ORs in both sets of flags, but leaves FadeSettings built from 0.8.
			_setupFunc = (Action<GenericShowingBehavior>)Delegate.Combine(_setupFunc, setupFunc);
			return this;
		}

		/// <summary>
		/// The setup chain runs before the built-in parts are appended, so the ShowAsync,
		/// auto-close and HideAsync parts come after every part added by With* calls.
		/// </summary>
		public IShowingBehavior Create()
		{
			CompoundShowingBehavior compoundShowingBehavior = new CompoundShowingBehavior(_showParts, _hideParts);
			_setupFunc(compoundShowingBehavior);
			// ShowAsync runs after all custom show parts. An IAutoCloseView then has ClosePopup
			// called as the last show step.
			AddShowPart(PartDescription.ForAsyncFunc<IShowablePopup>((IShowablePopup v) => v.ShowAsync()));
			AddShowPart(PartDescription.ForAction<IAutoCloseView>(delegate(IAutoCloseView v)
			{
				v.ClosePopup();
			}));
			AddHidePart(PartDescription.ForAsyncFunc<IHidablePopup>((IHidablePopup v) => v.HideAsync()));
			return compoundShowingBehavior;
		}

		protected void AddShowPart(PartDescription description)
		{
			_showParts.Add(description);
		}

		protected void AddHidePart(PartDescription description)
		{
			_hideParts.Add(description);
		}
	}
}
