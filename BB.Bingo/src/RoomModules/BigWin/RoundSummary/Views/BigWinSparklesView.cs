/*
 * Plays a sparkle effect for the round summary by switching the reward_sparkles node to its anim
 * state. The returned task follows that state change.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.BigWin.RoundSummary.Views
{
    class BigWinSparklesView : UiControl, IBigWinSparklesView
    {
        private readonly IControlComponentHolder _sparkles;
        
        public BigWinSparklesView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _sparkles = rootNode.FindById<IControlComponentHolder>("reward_sparkles");
        }

        public Task AnimateAsync()
        {
            return _sparkles.ToStateAsync("anim");
        }
    }
}
