/*
 * Shows one multiplier value. Init writes the value into every value_multiplier text and picks the
 * promo or default variant, which sets the state holder that later show and fly calls drive. Init
 * must run before SetShowState or SetFlyingState, since _states is unset until then.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Doors.MiniGame.Views
{
    public class DoorsMultiplierView : UiControl, IDoorsMultiplierView
    {
        private readonly IControlComponentHolder _promoStates;
        private IControlComponentHolder _states;

        public DoorsMultiplierView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _promoStates = rootNode.FindById<IControlComponentHolder>("multiplier");
        }

        public void Init(int value, bool isPromoActive)
        {
            _rootNode.FindAllById<AbstractTextRendererNode>("value_multiplier")
                .ForEach(f => f.SetText(value.ToString()));
            if (isPromoActive)
            {
                _promoStates.ToState("promo");
                _states = _rootNode.FindById<IControlComponentHolder>("promo_multiplier");
            }
            else
            {
                _promoStates.ToState("default");
                _states = _rootNode.FindById<IControlComponentHolder>("default_multiplier");
            }
        }

        public void SetShowState()
        {
            _states.ToState("show");
        }

        /// <summary>
        /// The number selects the state name. Example: 2 enters "fly2" on the variant chosen in
        /// Init.
        /// </summary>
        public void SetFlyingState(int number)
        {
            _states.ToState($"fly{number}");
        }
    }
}
