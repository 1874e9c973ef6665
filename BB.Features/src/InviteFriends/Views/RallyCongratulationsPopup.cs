/*
 * Popup view for the rally congratulations scene resource; it returns a RallyCongratulationsResult
 * from its two buttons, where collect yields Collect and rally yields CollectAndRallyMore.
 * InitializeComponents resolves every node by id, each lookup searching inside a node found
 * earlier, before the base initialization runs. The controller sets the message text and the
 * amount. It places a reward view into the placeholder with SetRewardView and clears it with
 * DismissRewardView after the popup closes.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Fsm;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Content;
using PackageAttributes;

namespace BB.Features.InviteFriends.Views
{
    [SceneResource(
        "builtin/features/popups/shared/rally_progress",
        "scene.object")]
    public class RallyCongratulationsPopup :
        PopupWithFrame<RallyCongratulationsResult>, IRallyCongratulationsPopup
    {
        /// <summary>
        /// Set as the popup title in the constructor, independent of the dynamic message text.
        /// </summary>
        private const string CongratulationsTitle = "Congratulations!";

        private ControlNode _mc_content;
        private ControlNode _btnCollectPlaceholder;
        private ControlNode _btnRallyPlaceholder;
        private ControlNode _tf;
        private ControlNode _mcReward;
        private ControlNode _dynamicText_message;
        private ControlNode _itemDisplay_reward;
        private ButtonNode _btnCollectPlaceholder_button_action;
        private ButtonNode _btnRallyPlaceholder_button_action;
        private TtfTextNode _tf_text;
        private ControlNode _mc_placeholder;
        private BitmapTextNode _tf_description;
        private SoundNode _btnCollectPlaceholder_button_action_mc_sfxButtonSound;
        private SoundNode _btnRallyPlaceholder_button_action_mc_sfxButtonSound;
            
        public RallyCongratulationsPopup(ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUiFactory uiFactory) :
            base(rootNode, contentManager, uiFactory)
        {
            Title = CongratulationsTitle;

            // Both button fields are assigned only in InitializeComponents, so these calls depend
            // on it having run during base construction.
            HandleCloseButton(_btnCollectPlaceholder_button_action, RallyCongratulationsResult.Collect);
            HandleCloseButton(_btnRallyPlaceholder_button_action, RallyCongratulationsResult.CollectAndRallyMore);
        }

        public long Amount
        {
            // Write-only. The value goes to the description text through ToCommaSeparatedString.
            set => _tf_description.SetText(value.ToCommaSeparatedString());
        }

        public string CongratulationsText
        {
            set => _tf_text.SetText(value);
        }

        public void SetRewardView(IContentView contentView)
        {
            // The content must be an AbstractNode, otherwise the cast throws InvalidCastException.
            var node = (AbstractNode) contentView.Content;

            var rect = node.BoundingRect;

            // Shifting the origin by half the bounds centres the node on its position. For
            // example, a 200 by 100 rect gets origin (-100, -50).
            node.TransformModel.Origin = new Vector2D(
                -rect.Width / 2f,
                -rect.Height / 2f);

            // The node is then scaled uniformly against the placeholder with the Outter stretch
            // mode before it is attached.
            node.Scale(_mc_placeholder, StretchMode.Outter,
                StretchDirection.UniformToFit);

            _mc_placeholder.AddChild(contentView);
        }
        
        public void DismissRewardView()
        {
            // Removes every child of the placeholder, not only the reward view, and does not
            // dispose the removed view.
            _mc_placeholder.RemoveAllChildren();
        }
        
        private void BtnCollectPlaceholder_button_action_Up()
        {
            // Drives the button's state machine with an up event directly. The Async variant below
            // does the same through SendEventAsync and returns a task.
            _btnCollectPlaceholder_button_action.StateMachine.SendEvent("up");
        }

        private Task BtnCollectPlaceholder_button_action_Up_Async()
        {
            return SendEventAsync(_btnCollectPlaceholder_button_action, "up");
        }

        private void BtnRallyPlaceholder_button_action_Up()
        {
            _btnRallyPlaceholder_button_action.StateMachine.SendEvent("up");
        }

        private Task BtnRallyPlaceholder_button_action_Up_Async()
        {
            return SendEventAsync(_btnRallyPlaceholder_button_action, "up");
        }

        protected override void InitializeComponents()
        {
            // Order matters here because each node is searched under a parent found on an earlier
            // line, for example tf_text under dynamicText_message under tf under mc_content.
            _mc_content = _rootNode.FindById<ControlNode>("mc_content");
            _btnCollectPlaceholder = _mc_content.FindById<ControlNode>("btnCollectPlaceholder");
            _btnRallyPlaceholder = _mc_content.FindById<ControlNode>("btnRallyPlaceholder");
            _tf = _mc_content.FindById<ControlNode>("tf");
            _mcReward = _mc_content.FindById<ControlNode>("mcReward");
            _dynamicText_message = _tf.FindById<ControlNode>("dynamicText_message");
            _itemDisplay_reward = _mcReward.FindById<ControlNode>("itemDisplay_reward");
            _btnCollectPlaceholder_button_action = _btnCollectPlaceholder.FindById<ButtonNode>("button_action");
            _btnRallyPlaceholder_button_action = _btnRallyPlaceholder.FindById<ButtonNode>("button_action");
            _tf_text = _dynamicText_message.FindById<TtfTextNode>("tf_text");
            _mc_placeholder = _itemDisplay_reward.FindById<ControlNode>("mc_placeholder");
            _tf_description = _itemDisplay_reward.FindById<BitmapTextNode>("tf_description");
            _btnCollectPlaceholder_button_action_mc_sfxButtonSound = _btnCollectPlaceholder_button_action.FindById<SoundNode>("mc_sfxButtonSound");
            _btnRallyPlaceholder_button_action_mc_sfxButtonSound = _btnRallyPlaceholder_button_action.FindById<SoundNode>("mc_sfxButtonSound");
            // The base initialization runs last, after every field here is resolved.
            base.InitializeComponents();
        }
    }
}
