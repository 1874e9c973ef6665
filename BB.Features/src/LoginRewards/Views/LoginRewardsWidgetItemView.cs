/*
 * Plays the animation states of one login-reward item. A component holder found under the id
 * "item" drives the states "start", "end" and "fly", and each async method returns the task of its
 * state change. GetFlyDuration reads the length of the "fly" state.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.LoginRewards.Views
{
    internal class LoginRewardsWidgetItemView : UiControl, ILoginRewardsWidgetItemView
    {
        #region Fields

        private readonly IControlComponentHolder _flyItemStates;

        #endregion

        #region ESTR

        public LoginRewardsWidgetItemView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(
            rootNode, contentManager)
        {
            _flyItemStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("item");
        }

        #endregion

        #region ILoginRewardsWidgetItemView implementation

        public Task MoveInAsync()
        {
            return _flyItemStates.ToStateAsync("start");
        }

        public Task MoveOutAsync()
        {
            return _flyItemStates.ToStateAsync("end");
        }

        public Task FlyAsync()
        {
            return _flyItemStates.ToStateAsync("fly");
        }

        public int GetFlyDuration()
        {
            // The cast to int truncates any fraction, so a duration of 1.8 becomes 1.
            return (int) _flyItemStates.FindStateDuration("fly");
        }
        #endregion
    }
}
