/*
 * Spin is 0, so an unset field of this type reads as Spin.
 */
namespace BB.Slots.Common.Ui.Bottom.States
{
    public enum SpinStopButtonInternalState
    {
        Spin = 0,
        Stop
    }
}
