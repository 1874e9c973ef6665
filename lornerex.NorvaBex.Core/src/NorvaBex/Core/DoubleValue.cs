/*
 * A mutable holder for a single double, read and written through Value.
 */
namespace NorvaBex.Core;

internal class DoubleValue
{
    double amount;
    public double Value
    {
        get { return amount; }
        set { amount = value; }
    }
}
