/*
 * Disposable component that builds a given number of ingredient templates from a path, shows and
 * hides a list of collected ingredients, and plays their animations either without waiting or as
 * an awaitable task.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Chef.External.CollectIngredients.Common
{
    internal interface IChefCollectIngredientsComponent : IDisposable
    {
        void CreateIngredientTemplates(string templatePath, int count);
        /// <summary>
        /// fastModeToken defaults to CancellationToken.None, which is never signalled.
        /// </summary>
        Task ShowAsync(IReadOnlyList<ChefIngredientCollectedViewModel> ingredients, CancellationToken fastModeToken = default);
        Task HideAsync();
        void PlayTemplateAnimations();
        Task PlayTemplateAnimationsAsync();
    }
}
