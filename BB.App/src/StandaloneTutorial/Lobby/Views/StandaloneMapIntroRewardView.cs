/*
 * Drives one reward's state component, found under the id "credit". Fly switches it to the fly
 * state, and GetFlyDuration reads how long that state lasts so a move can be timed to match it.
 * EndAsync moves it to the end state and completes when that transition does.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using BB.MonosyneExt;
using Monosyne.Scene.V3;

namespace BB.App.StandaloneTutorial.Lobby.Views
{
    internal class StandaloneMapIntroRewardView : UiControl, IStandaloneMapIntroRewardView
    {
        private readonly IControlComponentHolder _creditStates;

        public StandaloneMapIntroRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _creditStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("credit");
        }

        public Task EndAsync()
        {
            return _creditStates.ToStateAsync("end");
        }

        public void Fly()
        {
            _creditStates.ToState("fly");
        }

        public float GetFlyDuration()
        {
            return _creditStates.FindStateDuration("fly");
        }
    }
}
