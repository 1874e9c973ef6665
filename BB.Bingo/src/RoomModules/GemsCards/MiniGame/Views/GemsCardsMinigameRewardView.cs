/*
 * Shows the reward for one Gems mini-game outcome by switching the "rewards" state holder.
 * SetState maps a name to a configured state, putting the card number into super states. It also
 * stores its inputs so TriggerMatchState can later play the same state with a "_match" suffix.
 * When a chest view has been added, the match animation is followed by a white outline: the chest
 * content moves into an OutlineNode placed in the chest placeholder.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame.Views
{
    public class GemsCardsMinigameRewardView : UiControl, IGemsCardsMinigameRewardView
    {
        private const int OutlineWidth = 8;

        private readonly IControlComponentHolder _statesNode;
        private readonly ContainerNode _chestPlaceholder;
        private string _stateName;
        private int _cardNumber;

        private OutlineNode _outlineNode;
        private IContentView _chestView;

        /// <summary>
        /// Only "super" has a format, so card 3 gives "super_3"; every other name is used
        /// unchanged.
        /// </summary>
        private readonly Dictionary<string, string> _statesFormatsMap = new Dictionary<string, string>()
        {
            {"super", "super_{0}"}
        };

        private const string MatchStateSuffix = "match";

        public GemsCardsMinigameRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _statesNode = _rootNode.FindById<IControlComponentHolder>("rewards");
            _chestPlaceholder = _rootNode.FindById<ContainerNode>("chest_ph");
        }

        public void SetState(int cardNumber, string stateName)
        {
            // The state is resolved and validated before the fields are stored, so an unknown name
            // throws and keeps the previous card and state.
            var modifiedStateName = GetStateName(cardNumber, stateName);
            _statesNode.ToState(modifiedStateName);
            _cardNumber = cardNumber;
            _stateName = stateName;
        }

        public void AddChestView(IContentView view)
        {
            _chestView = view;
            _chestPlaceholder.AddWithScaling(_chestView, StretchMode.Center);
        }

        /// <summary>
        /// Callers cannot await this. The outline is added only after the match transition
        /// finishes.
        /// </summary>
        public async void TriggerMatchState()
        {
            // Uses the card number and state name stored by SetState, which must run first.
            var modifiedStateName = GetStateName(_cardNumber, _stateName);
            await _statesNode.ToStateAsync(modifiedStateName + "_" + MatchStateSuffix);
            if (_chestView != null)
            {
                AddOutlineForChestNode();
            }
        }

        private string GetStateName(int cardNumber, string stateName)
        {
            var modifiedStateName = _statesFormatsMap.TryGetValue(stateName, out var format)
                    ? string.Format(format, cardNumber)
                    : stateName;
            // A missing state fails immediately with an exception naming the state id.
            if (_statesNode.StateMachine.FindStateById(modifiedStateName) ==  null)
            {
                throw new ArgumentNullException(modifiedStateName, "Gems: unable to find configured " + modifiedStateName + " in resources");
            }
            return modifiedStateName;
        }

        private void AddOutlineForChestNode()
        {
            // Ownership is kept while detaching so the content can be re-hosted under the outline,
            // and its scale is reset to one before its bounds are measured.
            _chestView.RemoveFromParent(ComponentRemoveMode.KeepOwnership);
            _chestView.Content.TransformModel.Scale = Vector2D.One;
            _outlineNode = new OutlineNode(Game);
            _outlineNode.AlphaMultiplier = 12;
            _outlineNode.OutlineMultiplier = 1.8f;
            _outlineNode.OutlineColor = Color.White;
            _outlineNode.RenderMode = RenderTargetRendererMode.PreserveAspectRatioBlend;
            
            var sourceSize = _chestView.Content.BoundingRect.Size();
            // Half the size plus the outline width: for a 100 by 60 chest this gives (54, 34),
            // used negated as the render offset.
            var outlineRectOffset = new Vector2D((sourceSize.Width + OutlineWidth) / 2f, (sourceSize.Height + OutlineWidth) / 2f);
            // OutlineRadius is 8 / 2 * (int)1.8 = 4 * 1 = 4, because the cast truncates the
            // multiplier.
            _outlineNode.AddTarget(_chestView.Content, new OutlineParams()
            {
                OutlineRadius = OutlineWidth / 2 * (int)_outlineNode.OutlineMultiplier,
                TargetSize = sourceSize,
                RenderOffset = new Vector2D(-outlineRectOffset.X, -outlineRectOffset.Y)
            });
                
            // The origin sits at the midpoint of the measured size, so the outline scales around
            // the chest centre.
            _outlineNode.TransformModel.Origin =new Vector2D(sourceSize.GetMidpoint().X, sourceSize.GetMidpoint().Y);
            _chestPlaceholder.AddWithScaling(_outlineNode, StretchMode.Center);
        }
    }
}
