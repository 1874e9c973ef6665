/*
 * Drives the three-card bundle scene: it finds named nodes under cards_3, hands the overlay, chest
 * and cards containers to the base view, and turns the base view's hooks into named events sent to
 * each node's state machine. Each event has a sync helper that sends it and returns, and an async
 * helper that returns the Task from the base SendEventAsync. InitializeComponents has to fill the
 * fields before any hook or helper runs, because they dereference the nodes without null checks.
 */
using BB;
using BB.MonosyneExt;

using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;

using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views
{
    [PackageAttributes.SceneResourceAttribute("builtin/bingo/bff", "cards_3.object")]
    internal class BundleThreeCardView : BundleCardBaseView
    {
        private ControlNode _cards_3;
        private ControlNode _card_2;
        private ControlNode _ribbon_2;
        private ControlNode _card_1;
        private ControlNode _ribbon_1;
        private ControlNode _card_0;
        private ControlNode _ribbon_0;
        private ContainerNode _chest_ph;
        private ControlNode _chest_anim;
        private ContainerNode _card_overlay_ph;
        private ControlNode _big_win_anim;
        private MultilineBitmapTextNode _ribbon_txt;
        private BitmapTextNode _amount_txt;
        private ContainerNode _chestAnim;
        private ContainerNode _bigwinAnim;

        /// <summary>
        /// CardsHolder returns cards_3 itself, the node that all other lookups search inside.
        /// </summary>
        public override ContainerNode CardOverlayHolder => _card_overlay_ph;
        protected override ContainerNode ChestHolder => _chest_ph;
        protected override ContainerNode CardsHolder => _cards_3;

        public BundleThreeCardView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // One entry per card, in index order: entry i turns ribbon i off and sends card i to
            // default, so entry 2 resets _ribbon_2 and _card_2. The array length has to match the
            // card count of this scene.
            HideShadowCardActions = new System.Action[]
            {
                () => { Ribbon_0_Off();  Card_0_Default();  },
                () => { Ribbon_1_Off();  Card_1_Default();  },
                () => { Ribbon_2_Off();  Card_2_Default();  }
            };
        }

        /// <summary>
        /// Returns the pick event's Task from SendEventAsync, so awaiting callers resume when that
        /// task completes, not as soon as the event is sent.
        /// </summary>
        public override Task StartPickAnimationAsync() => Cards_3_Pick_Async();

        /// <summary>
        /// Sends three events without waiting: cards to static, big win off, chest to idle.
        /// </summary>
        public override void Reset()
        {
            Cards_3_Static();
            Big_win_anim_Off();
            Chest_anim_Idle();
        }

        /// <summary>
        /// Both text nodes are found under ribbon_0, so the amount and ribbon text show only on the
        /// first card's ribbon.
        /// </summary>
        protected override void SetAmountText(string text) => _amount_txt.SetText(text);
        protected override void SetRibbonText(string text) => _ribbon_txt.SetText(text);

        /// <summary>
        /// Because this is async void, the caller regains control at the await and cannot wait for
        /// it or catch anything from it. Idle and ChestAlpha are applied only once the play event's
        /// task completes.
        /// </summary>
        protected override async void ChestUpgradeAnimation()
        {
            await Chest_anim_Play_Async();
            ChestIdleState();
        }

        protected override void CardsUpgradeAnimation() => Cards_3_Upgrade();

        /// <summary>
        /// Unlike the chest upgrade, this idles the chest at once without waiting on the downgrade
        /// event.
        /// </summary>
        protected override void CardsDowngradeAnimation()
        {
            Cards_3_Downgrade();
            ChestIdleState();
        }

        /// <summary>
        /// Idle is sent first, then the base view's ChestAlpha is written to the alpha of the
        /// chestAnim container under chest_anim.
        /// </summary>
        protected override void ChestIdleState()
        {
            Chest_anim_Idle();
            _chestAnim.TransformModel.ColorA = ChestAlpha;
        }

        /// <summary>
        /// Event names are plain strings, so a misspelt name is not caught at compile time. Use the
        /// _Async form when the caller has to wait on the transition.
        /// </summary>
        private void Cards_3_Static() => _cards_3.StateMachine.SendEvent("static");
        private Task Cards_3_Static_Async() => SendEventAsync(_cards_3, "static");
        private void Cards_3_Upgrade() => _cards_3.StateMachine.SendEvent("upgrade");
        private Task Cards_3_Upgrade_Async() => SendEventAsync(_cards_3, "upgrade");
        private void Cards_3_Downgrade() => _cards_3.StateMachine.SendEvent("downgrade");
        private Task Cards_3_Downgrade_Async() => SendEventAsync(_cards_3, "downgrade");
        private void Cards_3_Pick() => _cards_3.StateMachine.SendEvent("pick");
        private Task Cards_3_Pick_Async() => SendEventAsync(_cards_3, "pick");
        private void Cards_3_Picked() => _cards_3.StateMachine.SendEvent("picked");
        private Task Cards_3_Picked_Async() => SendEventAsync(_cards_3, "picked");

        /// <summary>
        /// Cards take default, shadowcard or puzzle; default is the state that
        /// HideShadowCardActions restores.
        /// </summary>
        private void Card_2_Default() => _card_2.StateMachine.SendEvent("default");
        private Task Card_2_Default_Async() => SendEventAsync(_card_2, "default");
        private void Card_2_Shadowcard() => _card_2.StateMachine.SendEvent("shadowcard");
        private Task Card_2_Shadowcard_Async() => SendEventAsync(_card_2, "shadowcard");
        private void Card_2_Puzzle() => _card_2.StateMachine.SendEvent("puzzle");
        private Task Card_2_Puzzle_Async() => SendEventAsync(_card_2, "puzzle");

        private void Ribbon_2_Off() => _ribbon_2.StateMachine.SendEvent("off");
        private Task Ribbon_2_Off_Async() => SendEventAsync(_ribbon_2, "off");
        private void Ribbon_2_On() => _ribbon_2.StateMachine.SendEvent("on");
        private Task Ribbon_2_On_Async() => SendEventAsync(_ribbon_2, "on");

        private void Card_1_Default() => _card_1.StateMachine.SendEvent("default");
        private Task Card_1_Default_Async() => SendEventAsync(_card_1, "default");
        private void Card_1_Shadowcard() => _card_1.StateMachine.SendEvent("shadowcard");
        private Task Card_1_Shadowcard_Async() => SendEventAsync(_card_1, "shadowcard");
        private void Card_1_Puzzle() => _card_1.StateMachine.SendEvent("puzzle");
        private Task Card_1_Puzzle_Async() => SendEventAsync(_card_1, "puzzle");

        private void Ribbon_1_Off() => _ribbon_1.StateMachine.SendEvent("off");
        private Task Ribbon_1_Off_Async() => SendEventAsync(_ribbon_1, "off");
        private void Ribbon_1_On() => _ribbon_1.StateMachine.SendEvent("on");
        private Task Ribbon_1_On_Async() => SendEventAsync(_ribbon_1, "on");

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

        /// <summary>
        /// The chest node takes off, play, idle and pick; ChestUpgradeAnimation awaits play before
        /// going to idle.
        /// </summary>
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
        /// cards_3 is looked up from _rootNode and must come first, because every other node is
        /// searched for inside it. The text nodes are then searched under ribbon_0, and the inner
        /// animation containers under their animation nodes.
        /// </summary>
        protected override void InitializeComponents()
        {
            _cards_3 = _rootNode.FindById<ControlNode>("cards_3");
            _card_2 = _cards_3.FindById<ControlNode>("card_2");
            _ribbon_2 = _cards_3.FindById<ControlNode>("ribbon_2");
            _card_1 = _cards_3.FindById<ControlNode>("card_1");
            _ribbon_1 = _cards_3.FindById<ControlNode>("ribbon_1");
            _card_0 = _cards_3.FindById<ControlNode>("card_0");
            _ribbon_0 = _cards_3.FindById<ControlNode>("ribbon_0");
            _chest_ph = _cards_3.FindById<ContainerNode>("chest_ph");
            _chest_anim = _cards_3.FindById<ControlNode>("chest_anim");
            _card_overlay_ph = _cards_3.FindById<ContainerNode>("card_overlay_ph");
            _big_win_anim = _cards_3.FindById<ControlNode>("big_win_anim");

            _ribbon_txt = _ribbon_0.FindById<MultilineBitmapTextNode>("ribbon_txt");
            _amount_txt = _ribbon_0.FindById<BitmapTextNode>("amount_txt");

            _chestAnim = _chest_anim.FindById<ContainerNode>("chestAnim");
            _bigwinAnim = _big_win_anim.FindById<ContainerNode>("bigwinAnim");

            // Called last, so any base code that reads CardOverlayHolder, ChestHolder or
            // CardsHolder sees the resolved containers.
            base.InitializeComponents();
        }
    }
}
