/*
 * Registers the command that handles card discount boost rewards with the container.
 */
using Ioc;
using BB.Features.Composition.Infra;


namespace BB.Features.CardDiscount.Composition
{
	internal class CardDiscountModule : ICompositionModule
	{
		public void Load(ContainerBuilder builder)
		{
			builder.Register<IHandleCardDiscountBoostRewardCommand, HandleCardDiscountBoostRewardCommand>();
		}
	}
}
