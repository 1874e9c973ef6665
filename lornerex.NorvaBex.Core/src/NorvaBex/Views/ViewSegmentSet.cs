/*
 * A SpanSet of ViewSegments. Both GetTotal overloads set each segment's chq to the opposite of
 * IsLast, compute the total, and then call 덷(true).
 */
using SpanSet = 돎.SpanSet;
using Span = 돎.Span;
using NorvaBex.Time;
namespace NorvaBex.Views;
internal class ViewSegmentSet : SpanSet
{
    public void AddSegment(ViewSegment aSegment) { base.덷(aSegment); }

    public void RemoveSegment(ViewSegment aSegment) { base.돎(aSegment); }

    public double GetTotal(DateTime from, DateTime to)
    {
        // Every element must be a ViewSegment; any other Span throws InvalidCastException in this
        // loop.
        foreach (ViewSegment currseg in this.덷())
            currseg.chq = !currseg.IsLast;

        var tot = this.돇(from, to);
        this.덷(true);
        return tot;
    }

    public double GetTotal(SpanSet aSet)
    {
        foreach (ViewSegment currseg in this.덷())
            currseg.chq = !currseg.IsLast;

        var tot = this.돎(aSet);
        this.덷(true);
        return tot;
    }
}
