/*
 * Drives a tournament badge scene purely through named control states. The badge holder switches
 * between show and hide, and the value holder switches between a lock icon and a text field with
 * the points. The mode holder goes to a state named after the mode number. Clicks on the badge
 * button are forwarded through Clicked.
 */
using BB.MonosyneExt;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;

namespace BB.Bingo.RoomModules.PlayerTournament.FeatureBadge.Views
{
    internal class PlayerTournamentPreRoundFeatureBadgeView : UiControl, IPlayerTournamentPreRoundFeatureBadgeView

    {
        /// <summary>
        /// Starts with an empty handler so the button's forwarding lambda can invoke it with no
        /// subscribers.
        /// </summary>
        public event Action Clicked = () => { };
        
        private readonly IControlComponentHolder _badgeControl;
        private readonly IControlComponentHolder _modeControl;
        private readonly IControlComponentHolder _valueStates;
        
        private readonly AbstractTextRendererNode _maxPointsTextNode;
        
        public PlayerTournamentPreRoundFeatureBadgeView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _badgeControl = rootNode.FindById<IControlComponentHolder>("badge");
            _modeControl = rootNode.FindById<IControlComponentHolder>("widget_states");
            _valueStates = rootNode.FindById<IControlComponentHolder>("value_states");
            _maxPointsTextNode = rootNode.FindById<AbstractTextRendererNode>("value_tf");
            rootNode.FindById<ButtonNode>("badge").Clicked += () => Clicked();
        }
        
        public void SetLocked()
        {
            _valueStates.ToState("value_lock");
        }

        public void SetUnlockedWithPoints(string maxPoints)
        {
            _valueStates.ToState("value_text");
            _maxPointsTextNode.SetText(maxPoints);
        }
        
        public void SetMode(int mode)
        {
            // Mode 2 selects state mode_2; the number is used as given, unlike the card icon view,
            // which adds one.
            _modeControl.ToState($"mode_{mode}");
        }

        public void Show()
        {
            _badgeControl.ToState("show");
        }

        public void Hide()
        {
            _badgeControl.ToState("hide");
        }
    }
}
