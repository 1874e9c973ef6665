/*
 * Command contract whose single Execute method takes no arguments and returns nothing.
 */
namespace BB.App.Load
{
    public interface IRegistrationsUpdateCommand
    {
        void Execute();
    }
}
