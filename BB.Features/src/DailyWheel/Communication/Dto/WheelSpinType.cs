/*
 * Lists the spin kinds with explicit values 1 to 8; a default of 0 matches none of them.
 */
namespace BB.Features.DailyWheel.Communication.Dto
{
    public enum WheelSpinType
    {
        NormalSpin = 1,

        EliteSpin = 2,

        PaidSpin = 3,

        ProposeToBuySpin = 4,

        Regular = 5,

        Discount = 6,

        Bomb = 7,

        WildGold = 8
    }
}
