/*
 * View for one progress item, loaded from progress_item.object, that controls its root's states.
 * Animate plays anim, ShowStatic shows static when that state exists, and SetLevel moves an inner
 * progress_item node to the level's state.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views
{
    [SlotResource(SlotPackages.Main, "progress_item.object")]
    internal class ProgressItemView : SlotViewBase, IProgressItemView
    {
        private readonly ControlNode _control;

        public int AnimDuration { get; }

        public ProgressItemView(ContainerNode root, IHierarchicContentManager contentManager) 
            : base(root, contentManager)
        {
            _control = (ControlNode) root;
            // The anim state's duration is read once and cast to int, dropping any fraction, so
            // callers can wait for the animation.
            AnimDuration = (int)_control.FindStateDuration("anim");
        }
        
        public void Animate()
        {
            _control.ToState("anim");
        }

        public void ShowStatic()
        {
            if (_control.HasState("static"))
            {
                _control.ToState("static");
            }
        }

        public void SetLevel(int level)
        {
            var control = _control.FindById<ControlNode>("progress_item");
            var state = CommonEventNames.GetProgressiveLevelEvent(level);
            
            // If the inner node or the level state is missing, the item stays unchanged.
            if (control != null && control.HasState(state))
            {
                control.ToState(state);
            }
        }
    }
}
