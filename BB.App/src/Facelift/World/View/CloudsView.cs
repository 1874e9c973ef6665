/*
 * Wraps the cloud cover over a locked island, driven by the clouds_stm state machine.
 * DisappearAsync starts the disappear animation only from the idle state; in any other state it
 * returns an already completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.World.View
{
    public class CloudsView : UiControl, ICloudsView
    {
        private readonly IControlComponentHolder _control;

        public CloudsView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _control = rootNode.FindByIdAndVerify<IControlComponentHolder>("clouds_stm");
        }

        public Task DisappearAsync(CancellationToken token)
        {
            if (_control.InState("idle"))
            {
                return _control.ToStateAsync("disappear", token);
            }

            return Task.CompletedTask;
        }
    }
}
