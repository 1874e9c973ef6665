/*
 * A Span with an IsLast flag. Its 덷 override builds a new ViewSegment from chn, 돛() and IsLast, so
 * the flag is carried into the result.
 */
using Span = 돎.Span;
using NorvaBex.Time;
namespace NorvaBex.Views;
internal class ViewSegment : Span
{
    bool isLast;
    public bool IsLast
    {
        get { return isLast; }
        set { isLast = value; }
    }

    public override Span 덷()
    {
        return new ViewSegment(chn, this.돛(), this.IsLast);
    }

    public ViewSegment(DateTime anODBIn, double aDuration, bool aLast) : base(anODBIn, aDuration) { isLast = aLast; }
}
