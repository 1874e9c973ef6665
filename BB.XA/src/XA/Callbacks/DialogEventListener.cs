/*
 * Adapts one Action to Android dialog callbacks, so clicking any button or cancelling the dialog
 * runs the same action; the dialog and button index are ignored.
 */
using System;
using Android.Content;

namespace BB.XA.Callbacks
{
    class DialogEventListener : Java.Lang.Object, IDialogInterfaceOnClickListener, IDialogInterfaceOnCancelListener
    {
        private readonly Action _action;

        public DialogEventListener(Action action)
        {
            _action = action;
        }

        public void OnClick(IDialogInterface dialog, int which)
        {
            _action();
        }

        public void OnCancel(IDialogInterface dialog)
        {
            _action();
        }
    }
}
