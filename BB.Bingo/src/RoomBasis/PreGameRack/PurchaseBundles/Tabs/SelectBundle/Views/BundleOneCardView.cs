/*
 * Single-card version of the bundle view: it finds its nodes by id under the cards_1 group in the
 * cards_1.object scene and drives them by sending named events to their state machines.
 * InitializeComponents must run before any event method, because every field is null until then.
 * The base class's hooks are mapped onto this layout's one card, one ribbon, chest and big-win
 * nodes.
 */
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views
{
    [SceneResource("builtin/bingo/bff", "cards_1.object")]
    internal class BundleOneCardView : BundleCardBaseView
    {
        /// <summary>
        /// Group node for the one-card layout and the parent for every other lookup in
        /// InitializeComponents.
        /// </summary>
        private ControlNode _cards_1;
        private ControlNode _card_0;
        private ControlNode _ribbon_0;
        private ContainerNode _chest_ph;
        private ControlNode _chest_anim;
        private ContainerNode _card_overlay_ph;
        private ControlNode _big_win_anim;
        /// <summary>
        /// Found under ribbon_0, the only ribbon here, so the text setters update that ribbon.
        /// </summary>
        private MultilineBitmapTextNode _ribbon_txt;
        private BitmapTextNode _amount_txt;
        /// <summary>
        /// Inner chest container whose alpha ChestIdleState sets after the idle event.
        /// </summary>
        private ContainerNode _chestAnim;
        private ContainerNode _bigwinAnim;

        public BundleOneCardView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Holds one entry because this layout has only card 0, so any index other than 0 is
            // outside the array. The entry sends "off" to ribbon_0 and "default" to card_0.
            HideShadowCardActions = new Action[]
            {
                () =>
                {
                    Ribbon_0_Off();
                    Card_0_Default();
                }
            };
        }

        public override ContainerNode CardOverlayHolder => _card_overlay_ph;
        protected override ContainerNode ChestHolder => _chest_ph;
        protected override ContainerNode CardsHolder => _cards_1;

        /// <summary>
        /// Awaitable "pick" on the group node; the Task comes from SendEventAsync.
        /// </summary>
        public override Task StartPickAnimationAsync() => Cards_1_Pick_Async();
        /// <summary>
        /// Sets the group to "static", the big-win effect to "off" and the chest to "idle". The
        /// card, ribbon and chest alpha are not reset here.
        /// </summary>
        public override void Reset()
        {
            Cards_1_Static();
            Big_win_anim_Off();
            Chest_anim_Idle();
        }

        protected override void SetAmountText(string text) => _amount_txt.SetText(text);
        protected override void SetRibbonText(string text) => _ribbon_txt.SetText(text);

        /// <summary>
        /// Not awaitable by callers. The idle state and alpha are applied after the "play" event's
        /// task finishes.
        /// </summary>
        protected override async void ChestUpgradeAnimation()
        {
            await Chest_anim_Play_Async();
            ChestIdleState();
        }
        protected override void CardsUpgradeAnimation()
        {
            Cards_1_Upgrade();
        }

        /// <summary>
        /// Sends "downgrade" and puts the chest back to idle at once, with no wait between the two.
        /// </summary>
        protected override void CardsDowngradeAnimation()
        {
            Cards_1_Downgrade();
            ChestIdleState();
        }

        /// <summary>
        /// Sends "idle", then sets the chest container's alpha to ChestAlpha from the base class.
        /// </summary>
        protected override void ChestIdleState()
        {
            Chest_anim_Idle();
            _chestAnim.TransformModel.ColorA = ChestAlpha;
        }

        /// <summary>
        /// The plain and _Async pairs differ only in whether the event goes straight to
        /// StateMachine.SendEvent or through SendEventAsync, which returns a Task.
        /// </summary>
        private void Cards_1_Static() => _cards_1.StateMachine.SendEvent("static");
        private Task Cards_1_Static_Async() => SendEventAsync(_cards_1, "static");
        private void Cards_1_Upgrade() => _cards_1.StateMachine.SendEvent("upgrade");
        private Task Cards_1_Upgrade_Async() => SendEventAsync(_cards_1, "upgrade");
        private void Cards_1_Downgrade() => _cards_1.StateMachine.SendEvent("downgrade");
        private Task Cards_1_Downgrade_Async() => SendEventAsync(_cards_1, "downgrade");
        private void Cards_1_Pick() => _cards_1.StateMachine.SendEvent("pick");
        private Task Cards_1_Pick_Async() => SendEventAsync(_cards_1, "pick");
        private void Cards_1_Picked() => _cards_1.StateMachine.SendEvent("picked");
        private Task Cards_1_Picked_Async() => SendEventAsync(_cards_1, "picked");

        private void Card_0_Default() => _card_0.StateMachine.SendEvent("default");
        private Task Card_0_Default_Async() => SendEventAsync(_card_0, "default");
        private void Card_0_Shadowcard() => _card_0.StateMachine.SendEvent("shadowcard");
        private Task Card_0_Shadowcard_Async() => SendEventAsync(_card_0, "shadowcard");
        private void Card_0_Puzzle() => _card_0.StateMachine.SendEvent("puzzle");
        private Task Card_0_Puzzle_Async() => SendEventAsync(_card_0, "puzzle");
        private void Ribbon_0_Off() => _ribbon_0.StateMachine.SendEvent("off");
        private Task Ribbon_0_Off_Async() => SendEventAsync(_ribbon_0, "off");
        private void Ribbon_0_On() => _ribbon_0.StateMachine.SendEvent("on");
        private Task Ribbon_0_On_Async() => SendEventAsync(_ribbon_0, "on");

        private void Chest_anim_Off() => _chest_anim.StateMachine.SendEvent("off");
        private Task Chest_anim_Off_Async() => SendEventAsync(_chest_anim, "off");
        private void Chest_anim_Play() => _chest_anim.StateMachine.SendEvent("play");
        private Task Chest_anim_Play_Async() => SendEventAsync(_chest_anim, "play");
        private void Chest_anim_Idle() => _chest_anim.StateMachine.SendEvent("idle");
        private Task Chest_anim_Idle_Async() => SendEventAsync(_chest_anim, "idle");
        private void Chest_anim_Pick() => _chest_anim.StateMachine.SendEvent("pick");
        private Task Chest_anim_Pick_Async() => SendEventAsync(_chest_anim, "pick");

        private void Big_win_anim_Off() => _big_win_anim.StateMachine.SendEvent("off");
        private Task Big_win_anim_Off_Async() => SendEventAsync(_big_win_anim, "off");
        private void Big_win_anim_Play() => _big_win_anim.StateMachine.SendEvent("play");
        private Task Big_win_anim_Play_Async() => SendEventAsync(_big_win_anim, "play");

        /// <summary>
        /// Parents are assigned before their children are searched: _cards_1 first, then _ribbon_0
        /// for the labels and the effect nodes for their inner containers.
        /// </summary>
        protected override void InitializeComponents()
        {
            _cards_1 = _rootNode.FindById<ControlNode>("cards_1");
            _card_0 = _cards_1.FindById<ControlNode>("card_0");
            _ribbon_0 = _cards_1.FindById<ControlNode>("ribbon_0");
            _chest_ph = _cards_1.FindById<ContainerNode>("chest_ph");
            _chest_anim = _cards_1.FindById<ControlNode>("chest_anim");
            _card_overlay_ph = _cards_1.FindById<ContainerNode>("card_overlay_ph");
            _big_win_anim = _cards_1.FindById<ControlNode>("big_win_anim");
            _ribbon_txt = _ribbon_0.FindById<MultilineBitmapTextNode>("ribbon_txt");
            _amount_txt = _ribbon_0.FindById<BitmapTextNode>("amount_txt");
            _chestAnim = _chest_anim.FindById<ContainerNode>("chestAnim");
            _bigwinAnim = _big_win_anim.FindById<ContainerNode>("bigwinAnim");
            // The base runs after every field is set, so the holder properties it may read already
            // return the found nodes.
            base.InitializeComponents();
        }
    }
}
