/*
 * Updates the existing IoC container so that IShowPopupCommand is resolved wrapped in
 * ShowPopupCommandLoadDecorator. It works on the live container through Update rather than on a
 * builder.
 */
using BB.Commands;
using BB.Features.Composition.Infra;
using BB.Features.Resources.Loader;
using Ioc;

namespace BB.App.Load
{
    public class RegistrationsUpdateCommand : IRegistrationsUpdateCommand
    {
        private readonly IContainer _container;

        public RegistrationsUpdateCommand(IContainer container)
        {
            _container = container;
        }

        public void Execute()
        {
            _container.Update(
                b => b.RegisterDecorator<IShowPopupCommand, ShowPopupCommandLoadDecorator>());
        }
    }
}
