/*
 * Lists the spinner styles; Circular is another name for Ring.
 */
namespace lornerex.App.UI;


public enum uiSpinnerStyle { Dots, Ring, Pulse, Circular = Ring }
