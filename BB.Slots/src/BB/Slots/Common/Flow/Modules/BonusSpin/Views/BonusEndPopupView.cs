/*
 * Drives the end-of-bonus popup: the caller fills it through WithParams, and any "btn_end" or
 * "btn_start" button closes it with a Share or NoShare result. That result is read from the
 * optional "cb_share" checkbox at click time. The button handlers attached in the constructor are
 * removed in OnDispose, so both rely on the same _buttons list.
 */
using BB.Assets;
using BB.Features.Assets.Common;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Flow.Modules.BonusSpin.Data;
using BB.Slots.Common.Views;
using BB.Utils.Performance.VerboseLogging;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3.Widgets.Actions;
using BB.MonosyneExt;

namespace BB.Slots.Common.Flow.Modules.BonusSpin.Views
{
    [LogExceptionsInNearbyAssembly] //reels support logs
    [SlotResource(SlotPackages.Popups, "bonus_end.object")]
    public class BonusEndPopupView : Popup<BonusEndPopupResultType>, IBonusEndPopupView
    {
        /// <summary>
        /// A positive amount writes the figure into "tf_awards" and picks "win_share" or
        /// "win_no_share" by the share flag. Zero or a negative amount shows "no_win" and leaves
        /// the award text untouched.
        /// </summary>
        public void WithParams(long amount, bool share)
        {
            if (amount > 0)
            {
                Content.ChangeText(amount.ToCommaSeparatedString(), "tf_awards");
                _contentControl.ToState(share ? "win_share" : "win_no_share");
            }
            else
            {
                _contentControl.ToState("no_win");
            }
        }

        protected override void OnDispose()
        {
            foreach (var button in _buttons)
            {
                button.Clicked -= Close;
            }
        }

        private void Close()
        {
            // When the layout has no checkbox, the result is always NoShare.
            DoClose(_shareCheckBox != null && _shareCheckBox.IsChecked()
                ? BonusEndPopupResultType.Share
                : BonusEndPopupResultType.NoShare);
        } 
        
        public BonusEndPopupView
        (
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            ICommonSounds commonSounds
        )
            : base(rootNode, contentManager)
        {
            // The root must be a ControlNode because WithParams switches states on it; a root of
            // any other type makes this cast throw.
            _contentControl = (ControlNode) rootNode;
            _buttons = new();
            _buttons.AddRange(rootNode.FindByTypeAndId<ButtonNode>("btn_end"));
            _buttons.AddRange(rootNode.FindByTypeAndId<ButtonNode>("btn_start"));

            foreach (var button in _buttons)
            {
                button.Clicked += Close;
            }
            
            _shareCheckBox = rootNode.FindById<CheckBoxNode>("cb_share");
            if(_shareCheckBox != null)
                _shareCheckBox.Clicked += commonSounds.PlayCheckBoxSound;
        }

        private readonly System.Collections.Generic.List<ButtonNode> _buttons;
        private readonly ControlNode _contentControl;
        private readonly CheckBoxNode _shareCheckBox;
    }
}
