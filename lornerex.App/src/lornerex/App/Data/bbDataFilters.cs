/*
 * Row filters for one column value: each subclass answers FilterValue, and ToString gives a short
 * text of its settings. Like matches a case-insensitive substring, and Enum tests membership in a
 * set, optionally inverted. DateTime and Number accept a range with optional bounds, per-bound
 * inclusivity and inversion.
 */
namespace lornerex.App.Data;

public abstract class bbDataFilter_Base
{
    public abstract bool FilterValue(object? value);
}

public class bbDataFilter_Like:bbDataFilter_Base
{
    public string Pattern { get; set; }
    public bbDataFilter_Like(string pattern)
    {
        // A null pattern becomes empty, and an empty pattern matches every non-null value, since
        // IndexOf of an empty string returns 0.
        this.Pattern = pattern ?? "";
    }
    public override bool FilterValue(object? value)
    {
        if (value == null)
            return false;
        string s = value.ToString() ?? "";
        return s.IndexOf(Pattern, StringComparison.OrdinalIgnoreCase) >= 0;
    }
    public override string ToString()
    {
        return Pattern;
    }
}

public class bbDataFilter_Enum:bbDataFilter_Base
{
    /// <summary>
    /// Contains uses the boxed values' own equality, so a stored int 1 does not match a long 1.
    /// </summary>
    public HashSet<object?> Values { get; set; } = new HashSet<object?>();
    public bool IsExclude { get; set; }
    public override bool FilterValue(object? value)
    {
        // Null counts as outside the set: it is rejected in include mode and accepted in exclude
        // mode.
        if (value == null)
            return IsExclude;
        bool included = Values.Contains(value);
        return IsExclude ? !included : included;
    }
    public override string ToString()
    {
        string s = string.Join(", ", Values);
        // Exclude mode reverses the angle brackets: Values {A, B} give "<A, B>" when included and
        // ">A, B<" when excluded.
        return IsExclude?">"+s+"<":"<"+s+">";
    }
}

public class bbDataFilter_DateTime : bbDataFilter_Base
{
    public bool FromInclusive { get; set; } = true;
    public bool ToInclusive { get; set; } = true;
    public DateTime? From { get; set; }
    public DateTime? To { get; set; }
    public bool IsInverted { get; set; }

    public override bool FilterValue(object? value)
    {
        // Null and non-DateTime values return false before IsInverted is applied, so inversion
        // never lets them through.
        DateTime? d = (value is DateTime) ? ((DateTime)value) : null;
        if (d == null)
            return false;

        DateTime d2 = (DateTime)d;

        bool res = true;
        
        if (From != null)
        {
            // A value equal to From passes only when FromInclusive is true; the To check at the
            // next bound works the same way.
            if (FromInclusive ? d2 < From.Value : d2 <= From.Value)
                res = false;
        }

        if (To != null)
        {
            if (ToInclusive ? d2 > To.Value : d2 >= To.Value)
                res = false;
        }

        return IsInverted ? !res : res;
    }

    public override string ToString()
    {
        // Angle brackets mark inclusive bounds and parentheses exclusive ones; an open end is
        // written as "...".
        string fromOp = FromInclusive ? "<" : "(";
        string toOp = ToInclusive ? ">" : ")";
        string fromStr = From?.ToString("d.M.yyyy") ?? "";
        string toStr = To?.ToString("d.M.yyyy") ?? "";

        if (!IsInverted)
        {
            if (From != null && To != null)
                return $"{fromOp} {fromStr} - {toStr} {toOp}";
            if (From != null)
                return fromOp + " " + fromStr + " ... )";
            if (To != null)
                return "( ... " + toStr + " " + toOp;
            return "";
        }
        else
        {
            if (From != null && To != null)
                return $"! {fromOp} {fromStr} - {toStr} {toOp}";
            // An inverted single bound prints the complementary range. For example, an inclusive
            // From inverted reads "( ... From )", since From itself is then excluded.
            if (From != null)
                return "( ... " + fromStr + " " + (FromInclusive ? ")" : ">");
            if (To != null)
                return (ToInclusive ? "(" : "<") + " " + toStr + " ... )";
            return "";
        }
    }
}

public class bbDataFilter_Number : bbDataFilter_Base
{
    public bool FromInclusive { get; set; } = true;
    public bool ToInclusive { get; set; } = true;
    public double? From { get; set; }
    public double? To { get; set; }
    public bool IsInverted { get; set; }

    public override bool FilterValue(object? value)
    {
        // Only int, long, float, double and decimal are read; any other type or null returns false
        // before IsInverted applies. A decimal is cast to double.
        double? d = value is int i ? i :
                    value is long l ? l :
                    value is float f ? f :
                    value is double db ? db :
                    value is decimal dec ? (double)dec : null;

        if (d == null)
            return false;

        double d2 = (double)d;

        bool res = true;

        if (From != null)
        {
            // Example: with From = 5 and FromInclusive false, 5 is rejected and 5.1 passes; with
            // To = 10 and ToInclusive true, 10 passes.
            if (FromInclusive ? d2 < From.Value : d2 <= From.Value)
                res = false;
        }

        if (To != null)
        {
            if (ToInclusive ? d2 > To.Value : d2 >= To.Value)
                res = false;
        }

        return IsInverted ? !res : res;
    }

    public override string ToString()
    {
        string fromOp = FromInclusive ? "<" : "(";
        string toOp = ToInclusive ? ">" : ")";
        // Numbers use double.ToString with the current culture.
        string fromStr = From?.ToString() ?? "";
        string toStr = To?.ToString() ?? "";

        if (!IsInverted)
        {
            if (From != null && To != null)
                return $"{fromOp} {fromStr} - {toStr} {toOp}";
            if (From != null)
                return fromOp + " " + fromStr + " ... )";
            if (To != null)
                return "( ... " + toStr + " " + toOp;
            return "";
        }
        else
        {
            if (From != null && To != null)
                return $"! {fromOp} {fromStr} - {toStr} {toOp}";
            if (From != null)
                return "( ... " + fromStr + " " + (FromInclusive ? ")" : ">");
            if (To != null)
                return (ToInclusive ? "(" : "<") + " " + toStr + " ... )";
            return "";
        }
    }
}
