namespace lornerex.App.Data;

/// <summary>Names of the dashboard table columns (the names under which sort and filter settings are kept).</summary>
public static class bbDataColumnName
{
    public const string Id = nameof(Id);
    public const string Name = nameof(Name);
    public const string rName = nameof(rName);
    public const string ErrorsActive = nameof(ErrorsActive);
    public const string UnknownActive = nameof(UnknownActive);
    public const string LastCardDownload = nameof(LastCardDownload);
    public const string CardExpiry = nameof(CardExpiry);
    public const string Documents = nameof(Documents);
}

/// <summary>Column widths as theme sizes, in character widths ("x" units).</summary>
public static class bbDataColumnWidth
{
    public const string _2e = "2x";
    public const string _3e = "3x";
    public const string _5e = "5x";
    public const string _15e = "15x";
    public const string _25e = "25x";
}
