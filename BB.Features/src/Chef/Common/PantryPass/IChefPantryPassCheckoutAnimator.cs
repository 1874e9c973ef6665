/*
 * Animates flying ingredients through a checkout. InitializeAsync receives a list of pairs, each
 * holding a transform and an ingredient id, and returns a bool result. The prepare and checkout
 * animations each take a target container node, while rollback takes none.
 * ChargedForCheckoutAnimation exposes a flag to callers.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Models;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Common.PantryPass
{
    internal interface IChefPantryPassCheckoutAnimator : IDisposable
    {
        bool ChargedForCheckoutAnimation { get; }
        Task<bool> InitializeAsync(IReadOnlyList<(TransformModel TransformModel, string IngredientId)> flyingIngredientsData, CancellationToken token);
        void Deinitialize();
        Task AnimatePrepareAsync(ContainerNode basketPlaceholder);
        Task AnimateRollbackAsync();
        Task AnimateCheckoutAsync(ContainerNode flyToPlaceholder);
    }
}
