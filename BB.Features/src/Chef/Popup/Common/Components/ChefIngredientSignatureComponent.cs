/*
 * Moves the "signature" control holder under the given root node to the state named by an
 * ingredient's SignatureState, using the safe state change.
 */
using BB.Features.Chef.Domain.Models;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Common.Components
{
    internal class ChefIngredientSignatureComponent : IChefIngredientSignatureComponent
    {
        private readonly IControlComponentHolder _stateHolder;

        public ChefIngredientSignatureComponent(AbstractNode root)
        {
            _stateHolder = root.FindById<IControlComponentHolder>("signature");
        }

        public void SetSignature(IngredientModel ingredient)
        {
            _stateHolder.ToStateSafe(ingredient.SignatureState);
        }
    }
}
