/*
 * Shows a tip about one dish by combining the tip type with the dish's promo, special or regular
 * status into a single type state, and by counting down to the promo or special end time. The
 * constructor looks up the nodes and subscribes to two countdowns driven by the root node's frame
 * pulse. Configure is then called with a model, and WithDishView and WithIngredientView place
 * child views into their containers. OnDispose removes those children, unsubscribes from the
 * countdowns and disposes them before calling the base disposal.
 */
using System;
using BB.Assets;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.StyleUi;
using BB.Features.StyleUi.Common;
using BB.Features.StyleUi.Common.Models;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Geometry;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Tools;

namespace BB.Features.Chef.External.Tips.Common
{
    /// <summary>
    /// Relies on the base class's Setup, _rootNode and OnDispose for the parts shared by all tips.
    /// </summary>
    internal class ChefDishTipView : ChefTipView, IChefDishTipView
    {
        // Nodes
        private readonly IControlComponentHolder _typeStates;
        /// <summary>
        /// Switches between "not_expired" and "expired". It is set by ConfigurePromo and again by
        /// OnPromoCountdownStopped when the timer runs out.
        /// </summary>
        private readonly IControlComponentHolder _promoStates;
        private readonly IControlComponentHolder _specialStates;
        private readonly IControlComponentHolder _featuredStates;
        private readonly IControlComponentHolder _featuredBadgeStates;
        private readonly ContainerNode _dishContainer;
        private readonly ContainerNode _ingredientContainer;
        private readonly AbstractTextRendererNode _specialTimer;
        private readonly AbstractTextRendererNode _promoTimer;
        private readonly AbstractTextRendererNode _promoPercent;

        // Services
        private readonly Countdown _promoCountdown;
        /// <summary>
        /// Promo and special each have their own countdown, so each one updates its own label and
        /// state set.
        /// </summary>
        private readonly Countdown _specialCountdown;

        // Views
        private IChefTipDishView _dishView;
        private IChefTipIngredientView _ingredientView;
		
        /// <summary>
        /// The handlers subscribed here stay attached for the view's lifetime and are removed in
        /// OnDispose.
        /// </summary>
        public ChefDishTipView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Find nodes
            _typeStates = rootNode.FindById<IControlComponentHolder>("type_states");
            _featuredStates = rootNode.FindById<IControlComponentHolder>("featured_states");
            _promoStates = rootNode.FindById<IControlComponentHolder>("promo_timer_states");
            _specialStates = rootNode.FindById<IControlComponentHolder>("special_timer_states");
            _promoTimer = rootNode.FindById<AbstractTextRendererNode>("tf_promo_timer");
            _promoPercent = rootNode.FindById<AbstractTextRendererNode>("tf_promo_percent");
            _specialTimer = rootNode.FindById<AbstractTextRendererNode>("tf_special_timer");
            _dishContainer = rootNode.FindById<ContainerNode>("dish_container");
            _ingredientContainer = rootNode.FindById<ContainerNode>("ingredient_container");
            _featuredBadgeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("featured_icon");

            // Create services
            _promoCountdown = new Countdown(_rootNode.GetFramePulse());
            _promoCountdown.Updated += OnPromoCountdownUpdated;
            _promoCountdown.Stopped += OnPromoCountdownStopped;
            _specialCountdown = new Countdown(_rootNode.GetFramePulse());
            _specialCountdown.Updated += OnSpecialCountdownUpdated;
            _specialCountdown.Stopped += OnSpecialCountdownStopped;
        }

        /// <summary>
        /// Setup runs first. A promo takes precedence over a special, so a dish with both is shown
        /// as promo. When the dish has neither, the "regular" prefix is used. For example, a promo
        /// dish with type NewReadyToBeCooked ends in state "promo_new".
        /// </summary>
        public void Configure(ChefDishExternalTipModel model)
        {
            Setup(model);

            if (model.Dish?.Promo != null)
            {
                ConfigureType(model.Type, "promo");
                ConfigurePromo(model.Dish.Promo);
            }
            else if (model.Dish?.Special != null)
            {
                ConfigureType(model.Type, "special");
                ConfigureSpecial(model.Dish.Special);
            }
            else
            {
                ConfigureType(model.Type, "regular");
            }


            // The featured state name comes straight from the dish's State string, so it must
            // match a state defined in the content.
            _featuredStates.ToState(model.Dish.State);
            _featuredBadgeStates.ToState(model.Dish.IsFeatured ? "on" : "off");
        }

        /// <summary>
        /// The reference is kept so that OnDispose can detach the same view from the container.
        /// </summary>
        public void WithDishView(IChefTipDishView dishView)
        {
            _dishView = dishView;
            _dishContainer.AddChild(dishView);
        }

        public void WithIngredientView(IChefTipIngredientView ingredientView)
        {
            _ingredientView = ingredientView;
            _ingredientContainer.AddChild(ingredientView);
        }

        /// <summary>
        /// Children are detached and the handlers removed before the countdowns are disposed, so no
        /// late tick writes to the labels during teardown.
        /// </summary>
        protected override void OnDispose()
        {
            _dishContainer.RemoveChild(_dishView);
            _ingredientContainer.RemoveChild(_ingredientView);
            
            _promoCountdown.Updated -= OnPromoCountdownUpdated;
            _promoCountdown.Stopped -= OnPromoCountdownStopped;
            _specialCountdown.Updated -= OnSpecialCountdownUpdated;
            _specialCountdown.Stopped -= OnSpecialCountdownStopped;
            
            _promoCountdown.Dispose();
            _specialCountdown.Dispose();
            
            base.OnDispose();
        }

        /// <summary>
        /// The timer only starts when EndTime is strictly later than the current Unix timestamp. An
        /// EndTime equal to now goes straight to "expired", and no countdown runs.
        /// </summary>
        private void ConfigurePromo(ChefTipDishPromoModel promo)
        {
            _promoPercent.SetText(promo.Percent.ToString());
            
            if (promo.EndTime > Time.UnixTimestamp)
            {
                // Not expired
                _promoCountdown.Start(promo.EndTime.ToDateTime());
                _promoStates.ToState("not_expired");
            }
            else
            {
                // Expired
                _promoStates.ToState("expired");
            }
        }

        /// <summary>
        /// Uses the same expiry rule as ConfigurePromo, but against the special's EndTime and the
        /// special countdown.
        /// </summary>
        private void ConfigureSpecial(ChefTipSpecialDishModel special)
        {
            if (special.EndTime > Time.UnixTimestamp)
            {
                // Not expired
                _specialCountdown.Start(special.EndTime.ToDateTime());
                _specialStates.ToState("not_expired");
            }
            else
            {
                // Expired
                _specialStates.ToState("expired");
            }
        }

        /// <summary>
        /// The promo label uses the countdown format. The special label uses the major/minor
        /// description format instead.
        /// </summary>
        private void OnPromoCountdownUpdated(TimeSpan timeSpan)
        {
            _promoTimer.SetText(TimeFormatter.ToCountdown(timeSpan));
        }

        /// <summary>
        /// Leads to the same "expired" state that ConfigurePromo sets when the promo has already
        /// ended at configure time.
        /// </summary>
        private void OnPromoCountdownStopped(TimeSpan timeSpan)
        {
            _promoStates.ToState("expired");
        }

        private void OnSpecialCountdownUpdated(TimeSpan timeSpan)
        {
            _specialTimer.SetText(TimeFormatter.ToMajorAndMinorDescriptionString(timeSpan));
        }

        private void OnSpecialCountdownStopped(TimeSpan timeSpan)
        {
            _specialStates.ToState("expired");
        }

        /// <summary>
        /// Builds the state name as prefix plus a suffix chosen by type. For example, "special"
        /// with DishProgressedNotReady gives "special_not_ready". Any other type throws
        /// ArgumentException, so each new type needs a case here and matching states for all three
        /// prefixes.
        /// </summary>
        private void ConfigureType(ChefDishTipType type, string prefix)
        {
            switch (type)
            {
                case ChefDishTipType.NewReadyToBeCookedFirstTime:
                    _typeStates.ToState($"{prefix}_new_first_time");
                    break;
                case ChefDishTipType.NewReadyToBeCooked:
                    _typeStates.ToState($"{prefix}_new");
                    break;
                case ChefDishTipType.NewReadyToBeCookedIdle:
                    _typeStates.ToState($"{prefix}_new_idle");
                    break;
                case ChefDishTipType.DishProgressedNotReady:
                    _typeStates.ToState($"{prefix}_not_ready");
                    break;
                default:
                    throw new ArgumentException($"Unsupported tip type {type}");
            }
        }
    }
}
