/*
 * Pantry ingredients table built from row and ingredient template paths and filled from a table
 * view model, with calls for shelf timer text and expiry.
 */
using System;

namespace BB.Features.Chef.Popup.Pantry.IngredientsTable
{
    internal interface IChefPantryTableComponent : IDisposable
    {
        int ItemsPerRow { get; }

        void SetData(ChefPantryTableViewModel tableViewModel);

        void InitializeTemplates(string rowsTemplatePath, string ingredientTemplatePath);

        void SetShelfTimerValue(string timerValue);

        void SetShelfTimerExpired();
    }
}
