/*
 * Item view for an extra pick whose only setup step loads a themed sprite into its "extra_pick_ph"
 * placeholder through the injected sprite command.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Blast.Common.Factories;
using BB.Features.Models;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Blast.Common.Minigame.Views
{
    internal class ExtraPickItemView : UiControl, IExtraPickItemView
    {
        private readonly IAddBlastSpriteNodeCommand _addBlastSpriteNodeCommand;

        public ExtraPickItemView(ContainerNode content, IHierarchicContentManager contentManager, IAddBlastSpriteNodeCommand addBlastSpriteNodeCommand)
            : base(content, contentManager)
        {
            _addBlastSpriteNodeCommand = addBlastSpriteNodeCommand;
        }

        /// <summary>
        /// Uses the MinigameExtraPick resource type; the cancellation token is passed through to
        /// the command unchanged.
        /// </summary>
        public Task SetupSkinAsync(ResourceInfoModel resourceInfo, CancellationToken cancellationToken)
        {
            return AddSpriteNodeAsync(
                containerId: "extra_pick_ph",
                resourceType: BlastResourceType.MinigameExtraPick,
                resourceInfo,
                cancellationToken);
        }
        
        /// <summary>
        /// The container is found and checked with VerifyElementNotNull on each call, then the
        /// command's task is returned without being awaited here.
        /// </summary>
        private Task AddSpriteNodeAsync(
            string containerId,
            BlastResourceType resourceType,
            ResourceInfoModel resourceInfo,
            CancellationToken cancellationToken)
        {
            var container = _rootNode
                .FindById<ContainerNode>(containerId)
                .VerifyElementNotNull(containerId);
                
            return _addBlastSpriteNodeCommand.ExecuteAsync(container, resourceType, resourceInfo, cancellationToken);
        }
    }
}
