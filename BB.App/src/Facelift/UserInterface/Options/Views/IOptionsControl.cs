/*
 * Declares a control that exposes only its integer Height.
 */
namespace BB.App.Facelift.UserInterface.Options.Views
{
    public interface IOptionsControl
    {
        int Height { get; }
    }
}
