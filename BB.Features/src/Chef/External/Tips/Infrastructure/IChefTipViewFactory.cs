/*
 * Creates tip views from typed tip models, with one CreateAsync overload per model type. Each
 * overload returns an OperationResult that wraps the common IChefTipView, so callers can show,
 * hide and dispose of any variant in the same way.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.External.Tips.Common;
using BB.Features.Chef.External.Tips.Models;
using Core;

namespace BB.Features.Chef.External.Tips.Infrastructure;

public interface IChefTipViewFactory
{
    /// <summary>
    /// The dish and garden overloads also take a ChefTipOwner, the screen the tip belongs to; the
    /// mission overloads do not take one.
    /// </summary>
    Task<OperationResult<IChefTipView>> CreateAsync(
        ChefDishExternalTipModel tipModel, ChefTipOwner tipOwner, CancellationToken stopToken);

    Task<OperationResult<IChefTipView>> CreateAsync(
        ChefGardenExternalTipModel tipModel, ChefTipOwner tipOwner, CancellationToken stopToken);

    /// <summary>
    /// Overload resolution uses the argument's compile-time type, so a caller must hold the
    /// specific mission model type to reach these overloads.
    /// </summary>
    Task<OperationResult<IChefTipView>> CreateAsync(
        ChefMissionCoolOffExternalTipModel tipModel, CancellationToken stopToken);

    Task<OperationResult<IChefTipView>> CreateAsync(
        ChefMissionStartedExternalTipModel tipModel, CancellationToken stopToken);

    Task<OperationResult<IChefTipView>> CreateAsync(
        ChefMissionProgressionExternalTipModel tipModel, CancellationToken stopToken);

    Task<OperationResult<IChefTipView>> CreateAsync(
        ChefMissionProgressionReadyToCollectExternalTipModel tipModel, CancellationToken stopToken);

    Task<OperationResult<IChefTipView>> CreateAsync(
        ChefMissionReadyToCollectExternalTipModel tipModel, CancellationToken stopToken);

    Task<OperationResult<IChefTipView>> CreateAsync(
        ChefMissionNewBasketChaseExternalTipModel tipModel, CancellationToken stopToken);
}
