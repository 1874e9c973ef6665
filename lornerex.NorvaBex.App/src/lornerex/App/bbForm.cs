using lornerex.App.UI;

namespace lornerex.App
{
    /// <summary>
    /// A form: a window (<see cref="lornerex.NorvaBex.App.uiWnd"/>) with its title, shown by <see cref="lornerex.NorvaBex.App.uiWndDialog"/>.
    /// </summary>
    internal class bbForm : lornerex.NorvaBex.App.uiWnd
    {
        public bbForm(string text = null, uiStyle style = null) : base(null, style)
        {
            SetTitle(text);
        }
    }
}
