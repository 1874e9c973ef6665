/*
 * Shows a bundle of four cards, with per-card ribbons, a chest and a big-win effect, by sending
 * named events to the state machines of nodes found in a loaded scene. InitializeComponents must
 * run first: it finds every node by id under the cards_4 group node and stores it in a field, and
 * only then calls the base. Each animation is exposed twice, as a fire-and-forget call to
 * StateMachine.SendEvent and as a Task from SendEventAsync. The overrides map the base class's
 * hooks (reset, pick, upgrade, downgrade, chest idle, text setters) onto those events.
 * HideShadowCardActions holds one reset action per card slot.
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
    /// <summary>
    /// Binds this view to the cards_4.object scene resource, so the ids passed to FindById below
    /// name nodes expected in that scene.
    /// </summary>
    [SceneResource("builtin/bingo/bff", "cards_4.object")]
    internal class BundleFourCardView : BundleCardBaseView
    {
        /// <summary>
        /// Group node for the whole four-card layout; it receives the static, upgrade, downgrade
        /// and pick events, and every other node is looked up beneath it.
        /// </summary>
        private ControlNode _cards_4;
        private ControlNode _card_3;
        private ControlNode _ribbon_3;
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
        /// <summary>
        /// Both text nodes are found under ribbon_0 only, so SetRibbonText and SetAmountText change
        /// the labels on the first card's ribbon and no other.
        /// </summary>
        private MultilineBitmapTextNode _ribbon_txt;
        private BitmapTextNode _amount_txt;
        /// <summary>
        /// Child of _chest_anim whose transform alpha ChestIdleState sets; _chest_anim itself only
        /// receives state events.
        /// </summary>
        private ContainerNode _chestAnim;
        private ContainerNode _bigwinAnim;

        public BundleFourCardView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Element i resets card i: element 2, for example, sends "off" to ribbon_2 and
            // "default" to card_2. Four entries, in the same order as the card fields, so that an
            // index for this layout can run from 0 to 3.
            HideShadowCardActions = new Action[]
            {
                () =>
                {
                    Ribbon_0_Off();
                    Card_0_Default();
                },
                () =>
                {
                    Ribbon_1_Off();
                    Card_1_Default();
                },
                () =>
                {
                    Ribbon_2_Off();
                    Card_2_Default();
                },
                () =>
                {
                    Ribbon_3_Off();
                    Card_3_Default();
                }
            };
        }

        /// <summary>
        /// Placeholder containers from the scene, handed to the base so it can attach overlay and
        /// chest content without knowing this layout's node ids.
        /// </summary>
        public override ContainerNode CardOverlayHolder => _card_overlay_ph;
        protected override ContainerNode ChestHolder => _chest_ph;
        protected override ContainerNode CardsHolder => _cards_4;

        /// <summary>
        /// Returns the Task from SendEventAsync for the "pick" event on the group node, so a caller
        /// that awaits it continues only when that task completes.
        /// </summary>
        public override Task StartPickAnimationAsync() => Cards_4_Pick_Async();
        /// <summary>
        /// Resets only the group, big-win and chest state machines; per-card ribbons and card
        /// states are left as they are, and the chest alpha is not reapplied here.
        /// </summary>
        public override void Reset()
        {
            Cards_4_Static();
            Big_win_anim_Off();
            Chest_anim_Idle();
        }

        protected override void SetAmountText(string text) => _amount_txt.SetText(text);
        protected override void SetRibbonText(string text) => _ribbon_txt.SetText(text);

        /// <summary>
        /// The async void override cannot be awaited, so the caller resumes at the first await. The
        /// switch to idle and the alpha reset run only after the "play" task completes.
        /// </summary>
        protected override async void ChestUpgradeAnimation()
        {
            await Chest_anim_Play_Async();
            ChestIdleState();
        }
        /// <summary>
        /// Only the card group changes state here; the chest is left as it is, unlike the downgrade
        /// path.
        /// </summary>
        protected override void CardsUpgradeAnimation()
        {
            Cards_4_Upgrade();
        }

        /// <summary>
        /// Both calls are fire-and-forget: the chest is put back to idle at the same moment the
        /// downgrade event is sent, without waiting for any animation.
        /// </summary>
        protected override void CardsDowngradeAnimation()
        {
            Cards_4_Downgrade();
            ChestIdleState();
        }

        /// <summary>
        /// After the "idle" event, the chest container's alpha is set to the base's ChestAlpha, so
        /// the idle chest is drawn with that opacity.
        /// </summary>
        protected override void ChestIdleState()
        {
            Chest_anim_Idle();
            _chestAnim.TransformModel.ColorA = ChestAlpha;
        }

        /// <summary>
        /// Each event has a sync/async pair: the plain form sends it directly to the node's
        /// StateMachine, and the _Async form goes through SendEventAsync so the caller gets a Task.
        /// </summary>
        private void Cards_4_Static() => _cards_4.StateMachine.SendEvent("static");
        private Task Cards_4_Static_Async() => SendEventAsync(_cards_4, "static");
        private void Cards_4_Upgrade() => _cards_4.StateMachine.SendEvent("upgrade");
        private Task Cards_4_Upgrade_Async() => SendEventAsync(_cards_4, "upgrade");
        private void Cards_4_Downgrade() => _cards_4.StateMachine.SendEvent("downgrade");
        private Task Cards_4_Downgrade_Async() => SendEventAsync(_cards_4, "downgrade");
        private void Cards_4_Pick() => _cards_4.StateMachine.SendEvent("pick");
        private Task Cards_4_Pick_Async() => SendEventAsync(_cards_4, "pick");
        private void Cards_4_Picked() => _cards_4.StateMachine.SendEvent("picked");
        private Task Cards_4_Picked_Async() => SendEventAsync(_cards_4, "picked");

        private void Card_3_Default() => _card_3.StateMachine.SendEvent("default");
        private Task Card_3_Default_Async() => SendEventAsync(_card_3, "default");
        private void Card_3_Shadowcard() => _card_3.StateMachine.SendEvent("shadowcard");
        private Task Card_3_Shadowcard_Async() => SendEventAsync(_card_3, "shadowcard");
        private void Card_3_Puzzle() => _card_3.StateMachine.SendEvent("puzzle");
        private Task Card_3_Puzzle_Async() => SendEventAsync(_card_3, "puzzle");
        private void Ribbon_3_Off() => _ribbon_3.StateMachine.SendEvent("off");
        private Task Ribbon_3_Off_Async() => SendEventAsync(_ribbon_3, "off");
        private void Ribbon_3_On() => _ribbon_3.StateMachine.SendEvent("on");
        private Task Ribbon_3_On_Async() => SendEventAsync(_ribbon_3, "on");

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
        /// Lookups are nested: cards, ribbons, placeholders and effects are searched under
        /// _cards_4, the labels under _ribbon_0, and the inner animation containers under their
        /// effect nodes. Each parent must therefore be assigned before its children are looked up.
        /// </summary>
        protected override void InitializeComponents()
        {
            _cards_4 = _rootNode.FindById<ControlNode>("cards_4");
            _card_3 = _cards_4.FindById<ControlNode>("card_3");
            _ribbon_3 = _cards_4.FindById<ControlNode>("ribbon_3");
            _card_2 = _cards_4.FindById<ControlNode>("card_2");
            _ribbon_2 = _cards_4.FindById<ControlNode>("ribbon_2");
            _card_1 = _cards_4.FindById<ControlNode>("card_1");
            _ribbon_1 = _cards_4.FindById<ControlNode>("ribbon_1");
            _card_0 = _cards_4.FindById<ControlNode>("card_0");
            _ribbon_0 = _cards_4.FindById<ControlNode>("ribbon_0");
            _chest_ph = _cards_4.FindById<ContainerNode>("chest_ph");
            _chest_anim = _cards_4.FindById<ControlNode>("chest_anim");
            _card_overlay_ph = _cards_4.FindById<ContainerNode>("card_overlay_ph");
            _big_win_anim = _cards_4.FindById<ControlNode>("big_win_anim");
            _ribbon_txt = _ribbon_0.FindById<MultilineBitmapTextNode>("ribbon_txt");
            _amount_txt = _ribbon_0.FindById<BitmapTextNode>("amount_txt");
            _chestAnim = _chest_anim.FindById<ContainerNode>("chestAnim");
            _bigwinAnim = _big_win_anim.FindById<ContainerNode>("bigwinAnim");
            // The base is called last, so every field and every holder property that reads them is
            // already set during the base call.
            base.InitializeComponents();
        }
    }
}
