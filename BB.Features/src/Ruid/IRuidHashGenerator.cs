/*
 * Declares hash strings built from a short, a uint, a double, or a uint and a short together.
 */
namespace BB.Features.Ruid
{
    public interface IRuidHashGenerator
    {
        string Generate(short value);
        string Generate(uint value);
        string Generate(double value);
        string Generate(uint valueUInt, short valueShort);
    }
}
