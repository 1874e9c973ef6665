/*
 * Values start at 1, so default(WedgeType), which is 0, matches no named member.
 */
namespace BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models
{
    internal enum WedgeType
    {
        Regular = 1,
        Black = 2,
        White = 3
    }
}
