/*
 * Registers the out-of-credits API and its two commands with the container, so each can be
 * resolved through its interface by the other registered types.
 */
using BB.Features.Composition.Infra;
using BB.Features.Credits.OutOfCredits.Communication;
using Ioc;

namespace BB.Features.Credits.OutOfCredits.Composition
{
    internal class OutOfCreditsModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IOutOfCreditsApi, OutOfCreditsApi>();
            builder.Register<IHandleOutOfCreditsCommand, HandleOutOfCreditsCommand>();
            builder.Register<IGetOutOfCreditsParamsCommand, GetOutOfCreditsParamsCommand>();
        }
    }
}
