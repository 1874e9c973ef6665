/*
 * Drives the two-card bundle scene with nodes resolved under cards_2, one card and ribbon fewer
 * than the three-card layout. Base view hooks become string events on node state machines, and
 * each event is available as a call that sends and returns or as a Task from SendEventAsync. Every
 * field is filled in InitializeComponents, which has to run before any hook or
 * HideShadowCardActions entry is invoked, because none of them check for null.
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
    [PackageAttributes.SceneResourceAttribute("builtin/bingo/bff", "cards_2.object")]
    internal class BundleTwoCardView : BundleCardBaseView
    {
        private ControlNode _cards_2;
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
        /// The overlay placeholder, the chest placeholder and the cards_2 root are the containers
        /// handed to the base view.
        /// </summary>
        public override ContainerNode CardOverlayHolder => _card_overlay_ph;

        protected override ContainerNode ChestHolder => _chest_ph;
        protected override ContainerNode CardsHolder => _cards_2;

        public BundleTwoCardView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Two entries, one per card, indexed like the cards: entry 0 turns ribbon_0 off and
            // sends card_0 to default, and entry 1 does the same for card 1. Index 2 is out of
            // range here, unlike the three-card view.
            HideShadowCardActions = new System.Action[]
            {
                () => { Ribbon_0_Off();  Card_0_Default();  },
                () => { Ribbon_1_Off();  Card_1_Default();  }
            };
        }

        /// <summary>
        /// Awaiting callers wait on the Task for the pick event on cards_2.
        /// </summary>
        public override Task StartPickAnimationAsync() => Cards_2_Pick_Async();

        /// <summary>
        /// Resets the scene by sending static to the cards, off to big win and idle to the chest;
        /// nothing here waits for the transitions.
        /// </summary>
        public override void Reset()
        {
            Cards_2_Static();
            Big_win_anim_Off();
            Chest_anim_Idle();
        }

        /// <summary>
        /// The amount and ribbon text both sit under ribbon_0, the first card's ribbon.
        /// </summary>
        protected override void SetAmountText(string text) => _amount_txt.SetText(text);
        protected override void SetRibbonText(string text) => _ribbon_txt.SetText(text);

        /// <summary>
        /// Being async void, this returns to its caller at the await. The chest is idled and
        /// ChestAlpha reapplied only after the play task finishes, and any exception there is not
        /// passed back to the caller.
        /// </summary>
        protected override async void ChestUpgradeAnimation()
        {
            await Chest_anim_Play_Async();
            ChestIdleState();
        }

        protected override void CardsUpgradeAnimation() => Cards_2_Upgrade();

        /// <summary>
        /// Downgrade does not wait for the card animation: the chest is idled in the same call.
        /// </summary>
        protected override void CardsDowngradeAnimation()
        {
            Cards_2_Downgrade();
            ChestIdleState();
        }

        /// <summary>
        /// Writes ChestAlpha into the chestAnim container's alpha after the idle event, so every
        /// idle call ends with the same alpha.
        /// </summary>
        protected override void ChestIdleState()
        {
            Chest_anim_Idle();
            _chestAnim.TransformModel.ColorA = ChestAlpha;
        }

        /// <summary>
        /// Events for the cards_2 root: static, upgrade, downgrade, pick and picked.
        /// </summary>
        private void Cards_2_Static() => _cards_2.StateMachine.SendEvent("static");
        private Task Cards_2_Static_Async() => SendEventAsync(_cards_2, "static");
        private void Cards_2_Upgrade() => _cards_2.StateMachine.SendEvent("upgrade");
        private Task Cards_2_Upgrade_Async() => SendEventAsync(_cards_2, "upgrade");
        private void Cards_2_Downgrade() => _cards_2.StateMachine.SendEvent("downgrade");
        private Task Cards_2_Downgrade_Async() => SendEventAsync(_cards_2, "downgrade");
        private void Cards_2_Pick() => _cards_2.StateMachine.SendEvent("pick");
        private Task Cards_2_Pick_Async() => SendEventAsync(_cards_2, "pick");
        private void Cards_2_Picked() => _cards_2.StateMachine.SendEvent("picked");
        private Task Cards_2_Picked_Async() => SendEventAsync(_cards_2, "picked");

        /// <summary>
        /// Cards 1 and 0 each get the same default, shadowcard and puzzle helpers, and their
        /// ribbons the same off and on helpers.
        /// </summary>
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
        /// Order matters: cards_2 comes from _rootNode, and every later lookup searches inside a
        /// node found earlier. Moving a line above the lookup of its parent would search a null
        /// node.
        /// </summary>
        protected override void InitializeComponents()
        {
            _cards_2 = _rootNode.FindById<ControlNode>("cards_2");
            _card_1 = _cards_2.FindById<ControlNode>("card_1");
            _ribbon_1 = _cards_2.FindById<ControlNode>("ribbon_1");
            _card_0 = _cards_2.FindById<ControlNode>("card_0");
            _ribbon_0 = _cards_2.FindById<ControlNode>("ribbon_0");
            _chest_ph = _cards_2.FindById<ContainerNode>("chest_ph");
            _chest_anim = _cards_2.FindById<ControlNode>("chest_anim");
            _card_overlay_ph = _cards_2.FindById<ContainerNode>("card_overlay_ph");
            _big_win_anim = _cards_2.FindById<ControlNode>("big_win_anim");

            _ribbon_txt = _ribbon_0.FindById<MultilineBitmapTextNode>("ribbon_txt");
            _amount_txt = _ribbon_0.FindById<BitmapTextNode>("amount_txt");

            _chestAnim = _chest_anim.FindById<ContainerNode>("chestAnim");
            _bigwinAnim = _big_win_anim.FindById<ContainerNode>("bigwinAnim");

            // Runs after all lookups, so base code that reads the holder properties gets
            // containers that are already set.
            base.InitializeComponents();
        }
    }
}
