/*
 * Declares a factory that builds an IDataViewBinding from an ingredient view path.
 */
using Monosyne.MVC;

namespace BB.Features.Chef.Popup.Main.IngredientsBar
{
    internal interface IChefIngredientsBarTableBindingFactory
    {
        IDataViewBinding Create(string ingredientViewPath);
    }
}
