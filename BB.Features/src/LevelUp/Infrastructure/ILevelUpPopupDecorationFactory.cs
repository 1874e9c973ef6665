/*
 * Asynchronously creates a decoration ControllerBase for the level up popup from its model, its
 * config and a canvas ContainerNode, wrapped in an OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.LevelUp.Models;
using BB.Features.LevelUp.Views;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.LevelUp.Infrastructure
{
    internal interface ILevelUpPopupDecorationFactory
    {
        Task<OperationResult<ControllerBase>> CreateAsync(LevelUpPopupModel model, LevelUpPopupConfig config,
            ContainerNode canvas, CancellationToken token);
    }
}
