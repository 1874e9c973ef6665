/*
 * Shows one user's row in the chef leaderboard. It binds a LeaderBoardUserViewModel to the points
 * and name text, the avatar, the rank and background states and the visibility. As a scroll item
 * it gives its extracted layers, its size and a settable vertical position. It follows the bound
 * model's Blink and VisibilityChanged events and moves those subscriptions when it is rebound.
 * Highlight animations (scale up and blink) swap the mask node's effect for one without the
 * multi-mask interface, and restore the default effect captured at construction afterwards.
 * AddAvatarChildView must run before SetData, because SetData writes to the avatar view's model.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Popup.Common.LeaderBoard;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Graphics.Effects;
using Monosyne.MVC;
using Monosyne.Scene.Colliders;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Leaderboard.Tabs
{
    internal class ChefLeaderBoardUserItemView : UiControl, IDataView<LeaderBoardUserViewModel>, IScrollItem, IDisposable,
        IChefLeaderBoardFloatingUserView
    {
        /// <summary>
        /// Starting with an empty handler lets the button callback invoke Clicked without a null
        /// check.
        /// </summary>
        public event System.Action Clicked = () => { };

        private readonly AbstractTextRendererNode _chefPoints;
        private readonly AbstractTextRendererNode _userName;
        private readonly ContainerNode _avatarPlaceHolder;
        private readonly IControlComponentHolder _lineStates;
        private readonly RenderStatesNode _ignoreMaskNode;
        private readonly Effect _ignoreMaskNodeDefaultEffect;
        private readonly AbstractTextRendererNode _rank;
        private readonly IControlComponentHolder _rankStates;
        private readonly IControlComponentHolder _backgroundStates;
        private readonly AbstractButtonNode _lineButton;

        private IUserAvatarView _avatarView;
        private IDisposable _layersDisposable;
        private IReadOnlyList<AbstractNode> _layers;
        private LeaderBoardUserViewModel _currentViewModel;

        public ChefLeaderBoardUserItemView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _chefPoints = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_chef_points");
            _userName = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_user_name");
            _avatarPlaceHolder = rootNode.FindByIdAndVerify<ContainerNode>("avatar_ph");
            _lineStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("line");
            _ignoreMaskNode = rootNode.FindByIdAndVerify<RenderStatesNode>("rs_ignore_mask");
            _rank = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_rank");
            _rankStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("rank_states");
            _backgroundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bg_line_user");
            _lineButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("line_btn");
            _lineButton.Clicked += () =>
            {
                Clicked();
            };
            // Clicks stay off until EnableClick is called.
            _lineButton.Disabled = true;
            // The effect present at construction is kept as the default that RestoreDefaultEffect
            // puts back.
            _ignoreMaskNodeDefaultEffect = _ignoreMaskNode.RenderStates.Effect;
        }

        public float VerticalPosition
        {
            get => Content.TransformModel.Position.Y;
            // Setting the position also resets X to 0.
            set => Content.TransformModel.Position = new Vector2D(0, value);
        }

        public IReadOnlyList<GameComponent> Views
        {
            get
            {
                // Layers are extracted once, on first access; the returned disposable is released
                // in OnDispose and stays null if Views is never read.
                if (_layers == null) _layersDisposable = _rootNode.ExtractLayersForScrollItem(out _layers);
                
                return _layers;
            }
        }

        public Size ItemSize => Content.BoundingRect.Size();

        public Size AvatarSize => _avatarPlaceHolder.BoundingRect.Size();

        public virtual void SetData(LeaderBoardUserViewModel model, int tag = 0)
        {
            // Unsubscribing from the previous model keeps a reused row from reacting to the old
            // model's blink or visibility changes.
            if (_currentViewModel != null)
            {
                _currentViewModel.Blink.Unsubscribe(OnBlinkAsync);
                _currentViewModel.VisibilityChanged -= SetupVisibility;
            }

            _currentViewModel = model;
            _currentViewModel.Blink.Subscribe(OnBlinkAsync);
            _currentViewModel.VisibilityChanged += SetupVisibility;
            // The row is reset to the default line state and effect before the new data is
            // applied; SetupVisibility at the end may then switch it to "hide".
            ToDefaultState();
            _chefPoints.SetText(model.UserModel.ChefPoints.ToCommaSeparatedString());
            _userName.SetText(model.UserModel.Name);
            // This requires AddAvatarChildView to have run already; otherwise _avatarView is
            // unset.
            _avatarView.ViewModel = model.AvatarModel;
            SetupRank(model.ShouldShowRank, model.UserModel.Rank);
            SetupBackground(model);
            SetupVisibility(model.IsHidden);
        }

        public void EnableClick()
        {
            _lineButton.Disabled = false;
        }

        public Task ScaleUpAsync()
        {
            DisableMultiMask();
            return _lineStates.ToStateAsync("up");
        }

        public async Task ScaleDownAsync()
        {
            // The default effect comes back only after the "down" animation has finished.
            await _lineStates.ToStateAsync("down");
            RestoreDefaultEffect();
        }

        public void AddAvatarChildView(IUserAvatarView avatarView)
        {
            _avatarView = avatarView;
            _avatarPlaceHolder.AddChild(_avatarView);
        }

        public void SetupRank(bool shouldShowRank, int rank)
        {
            // State choice: hidden rank gives "empty"; a rank above 3 gets its number as text and
            // "rank_n" (for example, 12 shows "12"); any other rank builds the state name from the
            // number (for example, 2 gives "rank_2").
            if (!shouldShowRank)
            {
                _rankStates.ToState("empty");
            }
            else if (rank > 3)
            {
                _rank.SetText(rank.ToString());
                _rankStates.ToState("rank_n");
            }
            else
            {
                _rankStates.ToState($"rank_{rank}");
            }
        }

        public void SetupVisibility(bool isHidden)
        {
            // A visible row goes to the default state, which also restores the default effect, so
            // becoming visible again undoes a partly played highlight.
            if (isHidden)
            {
                _lineStates.ToState("hide");
                return;
            }

            ToDefaultState();
        }

        protected override void OnDispose()
        {
            _layersDisposable.DisposeIfNotNull();
            base.OnDispose();
        }

        private void SetupBackground(LeaderBoardUserViewModel model)
        {
            // Only the current user's row gets the "user" background; every other row gets
            // "all_users".
            var state = model.IsCurrentUser ? "user" : "all_users";
            _backgroundStates.ToState(state);
        }

        private void ToDefaultState()
        {
            RestoreDefaultEffect();
            _lineStates.ToState("default");
        }

        private async Task OnBlinkAsync()
        {
            // A row with no parent skips the blink entirely.
            if (!_rootNode.HasParent()) return;
            DisableMultiMask();
            await _lineStates.ToStateAsync("blink");
            RestoreDefaultEffect();
            // After the blink finishes, the row returns to the default effect and the "default"
            // line state.
            _lineStates.ToState("default");
        }

        private void DisableMultiMask()
        {
            var effect = _ignoreMaskNode.RenderStates.Effect;
            // A null effect is treated as an empty mask of 0.
            var effectMask = effect?.ImplementedInterfacesMask ?? 0;
            // XOR toggles the multi-mask bit, so it clears the bit only if it is set. With the
            // interface as bit value 4, a mask of 6 becomes 2, while a mask of 2 becomes 6.
            var effectMaskWithoutMultiMask = effectMask ^ EffectRegistrator.DefaultEffectRegistrator.MultiMaskInterface;
            // A new effect is created on each call, while the captured default stays untouched so
            // it can be restored later.
            _ignoreMaskNode.RenderStates.Effect = EffectFactory.CreateEffect(effectMaskWithoutMultiMask);
        }

        private void RestoreDefaultEffect()
        {
            _ignoreMaskNode.RenderStates.Effect = _ignoreMaskNodeDefaultEffect;
        }
    }
}
