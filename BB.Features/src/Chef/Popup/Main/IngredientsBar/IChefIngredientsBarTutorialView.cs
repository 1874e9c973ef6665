/*
 * Declares tutorial hooks for the ingredients bar: a highlight that returns an IDisposable the
 * caller owns, and a Try-style lookup of an ingredient view by id that returns false when no view
 * is found.
 */
using System;
using BB.MonosyneExt.Scene.Renderers;

namespace BB.Features.Chef.Popup.Main.IngredientsBar
{
    internal interface IChefIngredientsBarTutorialView
    {
        IDisposable HighlightIngredients(DedicatedRenderNode dedicatedRenderer);
        bool TryGetIngredientView(int ingredientId, out IChefIngredientKitchenView view);
    }
}
