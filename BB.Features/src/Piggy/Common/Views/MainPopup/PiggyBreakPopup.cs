/*
 * Popup shown when the piggy is broken. The constructor finds its animated parts by node id and
 * exposes them as events and async animations. The piggy button's state machine raises PiggyBroken
 * when it enters its "empty" state, and the collect button raises CollectClicked. Callers set the
 * tier icons with SetData, show the credited amount with ShowCredits and await AnimateCreditAsync
 * for the coin animation, while FlightSource gives the node coins start from.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Linq;
using BB.Controllers;
using PackageAttributes;
using NodeUtils = BB.MonosyneExt.Utils.NodeUtils;
using StateUtils = BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.Piggy.Common.Views.MainPopup
{
    using Models.Piggy;

    [SceneResource("dynamic/features/piggy/popups/main", "break.object")]
    internal class PiggyBreakPopup : Popup<Unit>, IPiggyBreakPopup
    {
        private readonly IControlComponentHolder _explosion;
        /// <summary>
        /// Every node with id "icon" is collected, so all of them switch to the tier state together
        /// in SetData.
        /// </summary>
        private readonly IControlComponentHolder[] _prsIcons;
        private readonly ControlNode _coinAnim;

        public AbstractNode FlightSource { get; }

        public event Action PiggyBroken = () => { };

        public event Action CollectClicked = () => { };

        public PiggyBreakPopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _explosion = rootNode.FindById<IControlComponentHolder>("explosion");
            _prsIcons = rootNode.FindAllById<IControlComponentHolder>("icon").ToArray();
            _coinAnim = rootNode.FindById<ControlNode>("coin_anim");
            FlightSource = rootNode.FindById<AbstractNode>("coin_fly_placeholder");

            var piggyBtnHolder = rootNode.FindById<IControlComponentHolder>("piggy_btn");
            // PiggyBroken is tied to a state being entered, not to a click, so it fires whenever
            // the piggy control reaches "empty", whatever drove that transition.
            piggyBtnHolder.StateMachine.FindStateById("empty").Entered += () => PiggyBroken();

            var collectButton = rootNode.FindById<ButtonNode>("collect_btn");
            collectButton.Clicked += () => CollectClicked();

            // Unlike the instruction popup, which calls HandleBackButton, this popup calls
            // IgnoreBackButton.
            IgnoreBackButton();
        }

        public virtual void SetData(PiggyInfoModel data)
        {
            // The tier enum is cast to its integer, so a tier with value 2 selects state "icon_2"
            // on each icon.
            _prsIcons.ForEach(c =>
                    c.ToStateSafe($"icon_{(int)data.Tier}")
            );
        }

        public void ShowCredits(long amount)
        {
            // The result text is looked up on each call rather than cached in the constructor; the
            // amount is written before the explosion plays its "show" state.
            var resultText = ((AbstractNode)Content).FindById<AbstractTextRendererNode>("result");
            resultText.ChangeText(amount.ToCommaSeparatedString());
            _explosion.ToState("show");
        }

        public Task AnimateCreditAsync() => _coinAnim.ToStateAsync("anim");
    }
}
