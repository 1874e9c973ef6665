/*
 * A title row for one power-up group. Setting DisplayGroup switches "title_states" to a state
 * named by the group, and PlayAnimation switches "anim_states" to "anim". The tile finds this view
 * by DisplayGroup, so that value must match the Group of its items' models.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Tabs.PowerUps.Views
{
    internal class PowerUpsBalanceTitleView : UiControl, IPowerUpsBalanceTitleView
    {
        private readonly IControlComponentHolder _states;
        private readonly IControlComponentHolder _animationStates;
        private string _type;

        public PowerUpsBalanceTitleView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _states = _rootNode.FindByIdAndVerify<IControlComponentHolder>("title_states");
            _animationStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("anim_states");
        }

        /// <summary>
        /// The group string is used directly as the state name of "title_states".
        /// </summary>
        public string DisplayGroup
        {
            get => _type;
            set
            {
                _type = value;
                _states.ToState(_type);
            }
        }

        public void PlayAnimation()
        {
            _animationStates.ToState("anim");
        }
    }
}
