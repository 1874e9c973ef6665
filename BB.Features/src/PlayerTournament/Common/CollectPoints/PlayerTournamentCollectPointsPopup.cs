/*
 * Popup that shows the points collected in a player tournament. The scene resource named in the
 * attribute is loaded, and InitializeComponents binds its named nodes to fields.
 * SetTournamentRewardViewFactory fills the item placeholder with a reward view.
 * ShowCompleteAnimation writes the points text and starts either the chest or the plain start
 * animation. The button is wired as the close button. The private helpers send named events to the
 * state machines of the animated nodes, and each comes in a fire-and-forget form and an async
 * form.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.PlayerTournament.Common.ViewBuilding;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using System;
using System.Threading.Tasks;

namespace BB.Features.PlayerTournament.Common.CollectPoints
{
    /// <summary>
    /// The two strings in this attribute name the scene asset that supplies the node tree found by
    /// id below.
    /// </summary>
    [SceneResource("external/features/tournament/collect_item", "scene.object")]
    class PlayerTournamentCollectPointsPopup : Popup<Unit>, IPlayerTournamentCollectPointsPopup
    {
        /// <summary>
        /// These fields stay null until InitializeComponents looks them up from the root node.
        /// </summary>
        private SpriteLayoutElementNode _bg_container;
        private ControlNode _anim_container;
        private ControlNode _music_sound;
        private ControlNode _button_container;
        private SpriteNode _bg_sprite;
        private ContainerNode _item_ph;
        private BitmapTextNode _tf_item;
        private ButtonNode _button;
        private ControlNode _anim_btn_cycle;
        private SoundNode _mc_sfxButtonSound;
        private BitmapTextNode _tf_btn;

        /// <summary>
        /// _button is read right after the base constructor, so the code depends on the field
        /// already being filled at that point.
        /// </summary>
        public PlayerTournamentCollectPointsPopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Pressing the scene's single button is what closes the popup.
            HandleCloseButton(_button);
        }

        /// <summary>
        /// The factory receives the placeholder's current bounding size, so the reward view can
        /// size itself to fit. Each call adds one more child, and nothing is replaced.
        /// </summary>
        public void SetTournamentRewardViewFactory(Func<Size, IContentView> viewFactory)
        {
            _item_ph.AddChild(viewFactory(_item_ph.BoundingRect.Size()));
        }

        /// <summary>
        /// The text is set before the animation event is sent, so the animation shows the final
        /// number. Only one of start_chest or start is sent.
        /// </summary>
        public void ShowCompleteAnimation(long points, bool showChestAnimation)
        {
            _tf_item.SetText(points.ToCommaSeparatedString());
            if (showChestAnimation)
            {
                Anim_container_StartChest();
            }
            else
            {
                Anim_container_Start();
            }
        }

        /// <summary>
        /// The plain form sends the event to the node's state machine and returns straight away.
        /// The _Async twin goes through SendEventAsync and returns its task.
        /// </summary>
        private void Anim_container_Hide()
        {
            _anim_container.StateMachine.SendEvent("hide");
        }

        private Task Anim_container_Hide_Async()
        {
            return SendEventAsync(_anim_container, "hide");
        }

        private void Anim_container_StartChest()
        {
            _anim_container.StateMachine.SendEvent("start_chest");
        }

        private Task Anim_container_StartChest_Async()
        {
            return SendEventAsync(_anim_container, "start_chest");
        }

        private void Anim_container_Start()
        {
            _anim_container.StateMachine.SendEvent("start");
        }

        private Task Anim_container_Start_Async()
        {
            return SendEventAsync(_anim_container, "start");
        }

        private void Anim_container_Collect1()
        {
            _anim_container.StateMachine.SendEvent("collect_1");
        }

        private Task Anim_container_Collect1_Async()
        {
            return SendEventAsync(_anim_container, "collect_1");
        }

        /// <summary>
        /// The music node has its own state machine, separate from the animation container's.
        /// </summary>
        private void Music_sound_Default()
        {
            _music_sound.StateMachine.SendEvent("default");
        }

        private Task Music_sound_Default_Async()
        {
            return SendEventAsync(_music_sound, "default");
        }

        private void Music_sound_Start()
        {
            _music_sound.StateMachine.SendEvent("start");
        }

        private Task Music_sound_Start_Async()
        {
            return SendEventAsync(_music_sound, "start");
        }

        /// <summary>
        /// Events to the button container drive its show, hide and idle-cycle states, apart from
        /// the button itself.
        /// </summary>
        private void Button_container_Hide()
        {
            _button_container.StateMachine.SendEvent("hide");
        }

        private Task Button_container_Hide_Async()
        {
            return SendEventAsync(_button_container, "hide");
        }

        private void Button_container_Start()
        {
            _button_container.StateMachine.SendEvent("start");
        }

        private Task Button_container_Start_Async()
        {
            return SendEventAsync(_button_container, "start");
        }

        private void Button_container_Cycle()
        {
            _button_container.StateMachine.SendEvent("cycle");
        }

        private Task Button_container_Cycle_Async()
        {
            return SendEventAsync(_button_container, "cycle");
        }

        private void Button_container_HideAnim()
        {
            _button_container.StateMachine.SendEvent("hide_anim");
        }

        private Task Button_container_HideAnim_Async()
        {
            return SendEventAsync(_button_container, "hide_anim");
        }

        /// <summary>
        /// The "up" event is sent to the button node's own state machine, not to its container.
        /// </summary>
        private void Button_Up()
        {
            _button.StateMachine.SendEvent("up");
        }

        private Task Button_Up_Async()
        {
            return SendEventAsync(_button, "up");
        }

        /// <summary>
        /// anim_btn_cycle is nested inside the button, and it holds the button label text.
        /// </summary>
        private void Anim_btn_cycle_Default()
        {
            _anim_btn_cycle.StateMachine.SendEvent("default");
        }

        private Task Anim_btn_cycle_Default_Async()
        {
            return SendEventAsync(_anim_btn_cycle, "default");
        }

        private void Anim_btn_cycle_Play()
        {
            _anim_btn_cycle.StateMachine.SendEvent("play");
        }

        private Task Anim_btn_cycle_Play_Async()
        {
            return SendEventAsync(_anim_btn_cycle, "play");
        }

        /// <summary>
        /// The lookup order matters: later searches start from nodes found earlier. For example,
        /// item_ph and tf_item are searched within anim_container, and tf_btn within
        /// anim_btn_cycle. A missing parent id therefore breaks every lookup below it.
        /// </summary>
        protected override void InitializeComponents()
        {
            _bg_container = _rootNode.FindById<SpriteLayoutElementNode>("bg_container");
            _anim_container = _rootNode.FindById<ControlNode>("anim_container");
            _music_sound = _rootNode.FindById<ControlNode>("music_sound");
            _button_container = _rootNode.FindById<ControlNode>("button_container");
            _bg_sprite = _bg_container.FindById<SpriteNode>("bg_sprite");
            _item_ph = _anim_container.FindById<ContainerNode>("item_ph");
            _tf_item = _anim_container.FindById<BitmapTextNode>("tf_item");
            _button = _button_container.FindById<ButtonNode>("button");
            _anim_btn_cycle = _button.FindById<ControlNode>("anim_btn_cycle");
            _mc_sfxButtonSound = _button.FindById<SoundNode>("mc_sfxButtonSound");
            _tf_btn = _anim_btn_cycle.FindById<BitmapTextNode>("tf_btn");

            // The base initialization runs only after all the fields here have been bound.
            base.InitializeComponents();
        }
    }
}
