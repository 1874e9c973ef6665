/*
 * Plays the XP popup over a daubed card cell. XpView is built from a scene object and plays text
 * or particle states. XpApplier creates one XpView, pins it to a shared render node at the cell's
 * position and runs the sequence on the cell's frame pulse. After a DoubleXp power-up event, later
 * popups show the doubled cost with the "double" text style. Dispose unsubscribes from events,
 * cancels running animations, disposes the view and clears the render node.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Nodes;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.Room.Common.Events;
using BB.Features.PowerUps.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.BingoCards.Card.XpApplier
{
    using System;
    using System.Threading;

    /// <summary>
    /// The scene object named here must contain the root, add_xp, text_states and xp_text ids used
    /// in InitializeComponents.
    /// </summary>
    [SceneResource("builtin/bingo/card", "add_xp.object")]
    internal class XpView : UiControl, IXpView
    {
        private ControlNode _root;
        
        private ContainerNode _add_xp;
        
        private ControlNode _text_states;
        
        /// <summary>
        /// Every node with id xp_text under text_states; SetXp writes the same string to each of
        /// them.
        /// </summary>
        private System.Collections.Generic.IReadOnlyCollection<BitmapTextNode> _text_states_xp_text;
        
        public XpView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : 
                base(rootNode, contentManager)
        {
        }
        
        public string ResourceTag => this.ContentManager.Tag.ToString();

        /// <summary>
        /// Root and text states are reset before the text is set, so a previous run's state does
        /// not carry over. The "double" style is applied after that reset, and an empty action
        /// takes its place otherwise. The closing empty interval lasts as long as the root's "play"
        /// state, so the returned action ends when the animation does.
        /// </summary>
        public AbstractIntervalAction Play(bool isDoubleXp, int xpCost)
        {
            return new SequenceInterval(new FuncIntervalAction(this.Root_Default, true),
                                        new FuncIntervalAction(this.Text_states_Default, true),
                                        new FuncIntervalAction(() => this.SetXp(xpCost), true),
                                        isDoubleXp ? new FuncIntervalAction(this.Text_states_Double, true) : new FuncIntervalAction(() => { }, true),
                                        new FuncIntervalAction(this.Root_Play, true),
                                        new EmptyIntervalAction(this._root.FindStateDuration("play")));
        }

        /// <summary>
        /// Same reset and play as Play, but the text states are sent "hide" so only the root
        /// animation shows.
        /// </summary>
        public AbstractIntervalAction PlayParticles()
        {
            return new SequenceInterval(new FuncIntervalAction(this.Root_Default, true),
                                        new FuncIntervalAction(this.Text_states_Default, true),
                                        new FuncIntervalAction(this.Text_states_Hide, true),
                                        new FuncIntervalAction(this.Root_Play, true),
                                        new EmptyIntervalAction(this._root.FindStateDuration("play")));
        }

        private void SetXp(int xpCost)
        {
            // For example, a cost of 10 gives "+10 XP", while a cost of 0 leaves every text node
            // empty.
            var text = xpCost == 0 ? string.Empty : $"+{xpCost} XP";
            foreach (var xpBitmapTextNode in _text_states_xp_text) 
                xpBitmapTextNode.SetText(text);
        }

        private void Root_Default()
        {
            this._root.StateMachine.SendEvent("default");
        }
        
        private System.Threading.Tasks.Task Root_Default_Async()
        {
            return this.SendEventAsync(this._root, "default");
        }
        
        private void Root_Play()
        {
            this._root.StateMachine.SendEvent("play");
        }
        
        private System.Threading.Tasks.Task Root_Play_Async()
        {
            return this.SendEventAsync(this._root, "play");
        }
        
        private void Text_states_Default()
        {
            this._text_states.StateMachine.SendEvent("default");
        }
        
        private System.Threading.Tasks.Task Text_states_Default_Async()
        {
            return this.SendEventAsync(this._text_states, "default");
        }
        
        private void Text_states_Double()
        {
            this._text_states.StateMachine.SendEvent("double");
        }
        
        private System.Threading.Tasks.Task Text_states_Double_Async()
        {
            return this.SendEventAsync(this._text_states, "double");
        }
        
        private void Text_states_Hide()
        {
            this._text_states.StateMachine.SendEvent("hide");
        }
        
        private System.Threading.Tasks.Task Text_states_Hide_Async()
        {
            return this.SendEventAsync(this._text_states, "hide");
        }
        
        protected override void InitializeComponents()
        {
            // Each lookup searches under the node found just before it, so this order must be
            // kept; the base call comes after the fields are set.
            this._root = this._rootNode.FindById<ControlNode>("root");
            this._add_xp = this._root.FindById<ContainerNode>("add_xp");
            this._text_states = this._add_xp.FindById<ControlNode>("text_states");
            this._text_states_xp_text = this._text_states.FindAllById<BitmapTextNode>("xp_text");
            base.InitializeComponents();
        }
    }
    
    internal class XpApplier : IXpApplier
    {
        private readonly BingoEventAggregator _eventAggregator;
        
        private readonly IXpView _xpView;
        
        private readonly ReferenceRenderNode _renderNode;

        private readonly IBingoCardsInfoProvider _bingoCardsInfoProvider;

        /// <summary>
        /// Cancelled in Dispose, which stops animations still running through StartActionAsync.
        /// </summary>
        private readonly CancellationTokenSource _disposeTokenSource;

        /// <summary>
        /// Only ever set to true, so once a DoubleXp power-up fires, every later popup of this
        /// applier is doubled.
        /// </summary>
        private bool _isDoubleXp;

        public XpApplier(ReferenceRenderNode renderNode, IUiFactory uiFactory, IBingoCardsInfoProvider bingoCardsInfoProvider, BingoEventAggregator eventAggregator)
        {
            _renderNode = renderNode;
            _bingoCardsInfoProvider = bingoCardsInfoProvider;
            _eventAggregator = eventAggregator;
            // One view is created here and reused for every cell, so only one popup can be shown
            // at a time.
            this._xpView = uiFactory.Create<IXpView>(true);
            _disposeTokenSource = new CancellationTokenSource();
            // This subscription is undone in Dispose; without that the event would keep calling
            // into a disposed applier.
            _eventAggregator.Room.OnPowerUpFired.Subscribe(OnPowerUpFired);
        }

        private int XpMultiplier => _isDoubleXp ? 2 : 1;

        /// <summary>
        /// For example, with DaubXp 5 the cost is 5, or 10 after DoubleXp has fired.
        /// </summary>
        private int XpCost => _bingoCardsInfoProvider.DaubXp * XpMultiplier;
        

        public Task ApplyXpAnimationAsync(ICardCellView cellView)
        {
            // The scale is applied before the visibility check, so it is updated even when no
            // animation runs.
            _xpView.Scale(cellView.LayoutScale);
            // A hidden cell gets no popup and the returned task is already complete.
            if (!cellView.Visible) return Task.CompletedTask;
            var task = MakeXpAnimation(cellView.WorldPosition);
            // The action is driven by the cell's FramePulse and is cancelled through the applier's
            // dispose token.
            return task.StartActionAsync(cellView.FramePulse, _disposeTokenSource.Token);
        }

        public void StopAllAnimations()
        {
            // Removes every render info from the node, which takes the popup off screen even in
            // the middle of its animation.
            _renderNode.Infos.Clear();
        }
        
        public void Dispose()
        {
            // Unsubscribing first means no power-up event reaches the applier while it is being
            // torn down.
            _eventAggregator.Room.OnPowerUpFired.Unsubscribe(OnPowerUpFired);
            _disposeTokenSource.Cancel();
            _xpView.Dispose();
            _renderNode.Clear();
        }
        
        private void OnPowerUpFired(PowerUpType powerupsType)
        {
            // Power-up types other than DoubleXp are ignored.
            if (powerupsType == PowerUpType.DoubleXp) _isDoubleXp = true;
        }
        
        /// <summary>
        /// The position is computed once, when the action is built, so the popup stays where the
        /// cell was at that time.
        /// </summary>
        private AbstractAction MakeXpAnimation(Vector2D worldPosition)
        {
            var refNode = new RenderNodePositionInfo(_xpView.Content, GetXpPosition(worldPosition), _xpView.ResourceTag);
            // The node is cleared first because the shared view can only be shown once; this drops
            // any popup still playing from an earlier daub.
            return new SequenceInterval(new FuncIntervalAction(() => _renderNode.Infos.Clear(), true),
                                        new FuncIntervalAction(() => _renderNode.Infos.Add(refNode), true),
                                        GetXpPlayAction(),
                                        new FuncIntervalAction(() => _renderNode.Infos.Remove(refNode), true));
        }

        private AbstractIntervalAction GetXpPlayAction()
        {
            // When the provider asks for particles only, no text or cost is shown; otherwise the
            // double flag and cost are read when the action is built.
            return _bingoCardsInfoProvider.IsOnlyParticlesXpView ? _xpView.PlayParticles() : _xpView.Play(_isDoubleXp, XpCost);
        }

        /// <summary>
        /// Converts the cell's world position into the render node's local space, where the render
        /// info is placed.
        /// </summary>
        private Vector2D GetXpPosition(Vector2D worldPosition)
        {
            return _renderNode.CalculateWorldToLocal(worldPosition);
        }
    }
}
