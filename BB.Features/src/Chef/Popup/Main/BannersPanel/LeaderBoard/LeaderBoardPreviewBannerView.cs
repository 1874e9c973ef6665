/*
 * Leaderboard preview banner with four modes chosen through the "table_states" holder: threshold,
 * ranked preview ("rank"), tutorial and unavailable. The threshold component and the row
 * components are built from the node tree on first use and reused on later calls. The whole banner
 * reports clicks through Clicked, and a separate holder plays a light swipe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Features.Chef.Popup.Common.LeaderBoard;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Main.BannersPanel.LeaderBoard
{
    internal class LeaderBoardPreviewBannerView : UiControl, ILeaderBoardPreviewBannerView
    {
        private readonly Func<ContainerNode, ILeaderBoardUserComponent> _userComponentFactory;
        private readonly Func<ContainerNode, ILeaderBoardUnlockThresholdComponent> _thresholdViewFactory;
        private readonly IControlComponentHolder _bannerStateControl;
        private readonly IControlComponentHolder _lightSwipeStates;

        private ILeaderBoardUserComponent[] _userComponents;
        private ILeaderBoardUnlockThresholdComponent _thresholdView;

        /// <summary>
        /// Starts with an empty delegate, so the button lambda can raise it whether or not anyone
        /// subscribed.
        /// </summary>
        public event Action Clicked = delegate { };

        public LeaderBoardPreviewBannerView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            Func<ContainerNode, ILeaderBoardUserComponent> userComponentFactory,
            Func<ContainerNode, ILeaderBoardUnlockThresholdComponent> thresholdViewFactory) :
            base(rootNode, contentManager)
        {
            _userComponentFactory = userComponentFactory;
            _thresholdViewFactory = thresholdViewFactory;

            _bannerStateControl = rootNode.FindById<IControlComponentHolder>("table_states");
            _lightSwipeStates = rootNode.FindById<IControlComponentHolder>("swipe_lb_main");
            rootNode.FindById<AbstractButtonNode>("btn_click").Clicked += () => Clicked();
        }

        /// <summary>
        /// Builds the threshold component once, on first use. Later calls reuse it so avatar
        /// views are not added to "avatar_ph" again.
        /// </summary>
        public void SetupAsThresholdView(int chefPoints, int chefPointsThreshold, string userName, UserAvatarViewModel userAvatarModel)
        {
            if (_thresholdView == null)
            {
                var thresholdViewNode = _rootNode.FindById<ContainerNode>("threshold");
                _thresholdView = _thresholdViewFactory(thresholdViewNode);
            }
            _thresholdView.Setup(chefPoints, chefPointsThreshold, userName, userAvatarModel);
            _bannerStateControl.ToState("threshold");
        }

        /// <summary>
        /// Rows are built once, from nodes matching the "line_{0}" pattern starting at index 1.
        /// Building them again would add more avatar views to the same nodes.
        /// </summary>
        public void SetupAsPreviewView(IList<LeaderBoardUserViewModel> viewModels)
        {
            if (_userComponents == null)
            {
                _userComponents = _rootNode.
                    FindByIndexFormat<ContainerNode>("line_{0}", 1).
                    Select(container => _userComponentFactory(container)).
                    ToArray();
            }

            // Rows map to view models by index. With 5 rows and 3 models, rows 0–2 are filled and
            // rows 3–4 are hidden; any models beyond the row count are not shown.
            for (var i = 0; i < _userComponents.Length; i++)
            {
                if (viewModels.Count > i)
                {
                    // Visibility is set on every call because an earlier call with fewer models
                    // may have hidden this row.
                    _userComponents[i].Hidden = false;
                    _userComponents[i].SetData(viewModels[i]);
                }
                else
                {
                    _userComponents[i].Hidden = true;
                }
            }

            _bannerStateControl.ToState("rank");
        }

        public void SetupAsTutorialView()
        {
            _bannerStateControl.ToState("tutorial");
        }

        public void SetLeaderBoardFeatureDisabled()
        {
            _bannerStateControl.ToState("unavailable");
        }

        public void StartLightSwipe()
        {
            _lightSwipeStates.ToState("on");
        }
    }
}
