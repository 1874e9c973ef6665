/*
 * Binds the one reward widget to its scene nodes and shows the current tier in two tier views
 * created from the UI factory: a large one inside the icon and a small one. Maintenance switches
 * the button between disabled with a loading icon and active with the default icon. Moving in and
 * out are state changes on the panel, and the collect position is the icon's position relative to
 * a given node.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.OneReward;
using BB.Features.OneReward.Views;
using BB.Features.TopPanel.Widgets.Common.Views;
using Monosyne;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using static BB.MonosyneExt.NodeExtensions;
using static BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.TopPanel.Widgets.OneReward.Views
{
    public class OneRewardWidgetView
        : UiControl, IOneRewardWidgetView
    {
        public event Action Clicked = () =>
        {
        };
        
        
        private readonly ControlNode _rewardsPanel;
        private readonly AbstractButtonNode _rewards;
        private readonly ControlNode _icon;
        private readonly IOneRewardTierView _tierBig;
        private readonly IOneRewardTierView _tierSmall;

        public OneRewardWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory) : base(rootNode, contentManager)
        {
            _rewardsPanel = _rootNode.FindByIdAndVerify<ControlNode>("rewards_panel");
            _rewards = _rewardsPanel.FindByIdAndVerify<AbstractButtonNode>("rewards");
            _icon = _rewards.FindByIdAndVerify<ControlNode>("icon");
            var sound = _rewards.FindByIdAndVerify<SoundNode>("mc_sfxButtonSound");
            var iconSmall = _rewards.FindByIdAndVerify<RenderStatesNode>("icon_small_placeholder");
            var iconPlaceholder = _icon.FindByIdAndVerify<ContainerNode>("icon_placeholder");
            
            _rewards.Clicked += () => { Clicked(); };
            
            // Starts in maintenance, so the button stays disabled and loading until the controller
            // reports otherwise; the setter touches only the button and icon, so it works before
            // the tier views exist.
            Maintenance = true;
            
            _tierBig = uiFactory.Create<IOneRewardTierView>();
            iconPlaceholder.AddWithScaling(_tierBig, StretchMode.FitShortSide);

            _tierSmall = uiFactory.Create<IOneRewardTierView>();
            iconSmall.AddWithScaling(_tierSmall, StretchMode.FitShortSide);
        }

        /// <summary>
        /// Both tier views receive the same tier, so the large and small icons always match.
        /// </summary>
        public void SetTier(OneRewardTier tier)
        {
            _tierBig.SetTier(tier);
            _tierSmall.SetTier(tier);
        }

        public bool Maintenance
        {
            set
            {
                if (value)
                {
                    _rewards.WidgetState = WidgetState.Disabled;
                    _icon.ToState("loading");
                    return;
                }
                
                _rewards.WidgetState = WidgetState.Active;
                _icon.ToState("default");
            }
        }
        
        public void Animate()
        {
            _rewards.ToState("anim");
        }

        public Task MoveInAsync()
        {
            return _rewardsPanel.ToStateAsync("move_down");
        }

        public void MoveOut()
        {
            _rewardsPanel.ToState("move_up");
        }

        /// <summary>
        /// No collect animation is played for this widget; the returned task is already complete.
        /// </summary>
        public Task CollectAnimationAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Measured from the icon node rather than the panel, so the collect target is the tier
        /// icon.
        /// </summary>
        public Vector2D GetRelativeCollectPosition(AbstractNode node)
        {
            return _icon.CalculateRelativePosition(node);
        }
    }
}
