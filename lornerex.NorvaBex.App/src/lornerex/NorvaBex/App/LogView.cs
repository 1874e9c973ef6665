/*
 * A shell page showing one margin-stretched log control, with vertical page scrolling turned off.
 */
using lornerex.App.UI;
using ShellCore;

namespace lornerex.NorvaBex.App
{
    class LogView : MainShellPage
    {
        public LogView(string name = null, uiStyle style = null) :
            base(name, style)
        {
            this.SetTitle(a.nj.쯻쯪());
            Setup.ScrollingV(false);
            // The callback sets the new log's layout as it is added.
            Add<uiLog>(log => ((uiObject)log).Setup.Layout_Margin_Stretch());
        }
    }
}
