/*
 * Internal states of the info panel. Undefined is 0, so it is the value of an unset field.
 */
namespace BB.Slots.Common.Ui.Bottom.States
{
    public enum InfoPanelInternalState
    {
        Undefined = 0,

        SpinStart,
        TotalWin,
        TotalWinNoMeter,
        TotalWinMeter,

        Custom
    }
}
