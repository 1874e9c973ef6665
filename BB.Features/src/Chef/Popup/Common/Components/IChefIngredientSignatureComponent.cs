/*
 * Displays the signature for a given ingredient model.
 */
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Popup.Common.Components
{
	internal interface IChefIngredientSignatureComponent
	{
		void SetSignature(IngredientModel ingredient);
	}
}
