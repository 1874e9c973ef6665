/*
 * Provides a full-screen modal overlay and an awaitable accept-or-cancel result. The dialog
 * stretches over its parent with the theme's overlay color. Each of its seven input handlers runs
 * its own base handling first and then marks the event as handled, so input stops at the dialog.
 * Awaiting DialogResult.WaitForResult suspends until Accept or Cancel is called on the same result
 * object.
 */
using System.Threading.Tasks;

namespace lornerex.App.UI
{
    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------
    public class uiDialogResult
    {
        /// <summary>
        /// Each instance completes once: the first Accept or Cancel sets the task's result and
        /// TrySetResult ignores later calls, while isAccepted still follows the most recent call.
        /// </summary>
        private TaskCompletionSource<bool> taskCompletionSource = new TaskCompletionSource<bool>();

        public bool IsWaiting { get => isWaiting; }
        public bool IsAccepted { get => isAccepted; }

        private bool isWaiting = false;
        private bool isAccepted = false;

        //---------------------------------------------------------------
        public void Accept()
        {
            isAccepted = true;
            // The source was created without asynchronous continuations, so code awaiting
            // WaitForResult may resume inside this call before Accept returns.
            taskCompletionSource.TrySetResult(true);
        }
        //---------------------------------------------------------------
        public void Cancel()
        {
            isAccepted = false;
            taskCompletionSource.TrySetResult(false);
        }
        //---------------------------------------------------------------
        public async Task WaitForResult()
        {
            // IsWaiting is true only between here and completion; if a result was already set, the
            // await finishes at once and the flag drops back immediately.
            isWaiting = true;
            await taskCompletionSource.Task;
            isWaiting = false;
        }
        //---------------------------------------------------------------
    }
    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------
    [dataComponent("Dialog_Base")]
    [dataContainer(nameof(Children), 10_000 )]
    public class uiDialog_Base : uiObject
    {
        /// <summary>
        /// Created with the dialog and replaceable only inside this class, which never replaces it,
        /// so one dialog instance yields one result.
        /// </summary>
        public uiDialogResult DialogResult { get; private set; } = new uiDialogResult();

        //---------------------------------------------------------------
        public uiDialog_Base(string classes = null, uiStyle style = null) : base(classes, style)
        {
            IsFocusSwitcher = true;
            LayoutBehavior.HAlign = uiAlign.Stretch;
            LayoutBehavior.VAlign = uiAlign.Stretch;
            LayoutBehavior.LayoutType = uiLayoutType.Margin;
            ColorBackground = Theme.Color_DialogOverlay;
            // Runs after the defaults above, so any property the style assigns replaces them.
            Style.Apply<uiDialog_Base>(this, classes);
        }
        //---------------------------------------------------------------       
        public override void Close()
        {
            // Closes the on-screen keyboard first when focus is inside the dialog, before the base
            // close runs.
            if (IsChildFocused) bbApp.Media.KeyboardClose();

            base.Close();
        }

        //---------------------------------------------------------------
        public bool IsExclusive { get => isExclusive; set => isExclusive = value; }
        //---------------------------------------------------------------
        public override void Touch(uiEvent_Touch evt, ref bool handled)
        {
            base.Touch(evt, ref handled);
            // Set after the base call, so the base still sees the event, but whatever it decides,
            // the event is reported as handled.
            handled = true;
        }
        //---------------------------------------------------------------
        public override void Click(uiEvent_Click evt, ref bool handled)
        {
            base.Click(evt, ref handled);
            handled = true;
        }
        //---------------------------------------------------------------
        public override void Move(uiEvent_Move evt, ref bool handled)
        {
            base.Move(evt, ref handled);
            handled = true;
        }
        //---------------------------------------------------------------
        public override void KeyPress(uiKeyInfo keyInfo, EventParams prms)
        {
            base.KeyPress(keyInfo, prms);
            prms.Handled = true;
        }
        //---------------------------------------------------------------
        public override void Zoom(float zoomKoef, EventParams prms)
        {
            base.Zoom(zoomKoef, prms);
            prms.Handled = true;
        }
        //---------------------------------------------------------------
        public override void Scroll(int delta, EventParams prms)
        {
            base.Scroll(delta, prms);
            prms.Handled = true;
        }
        //-------------------------------------------------------------------
        public override void MoveRelease(uiEvent_MoveRelease evt, ref bool handled)
        {
            base.MoveRelease(evt, ref handled);
            handled = true;
        }
        //---------------------------------------------------------------

    } // end of uiDialog_Base
    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------
}
