namespace lornerex.App.Data
{
    public enum bbDataColumnAlignment
    {
        Start,
        Center,
        End,

        // Names used by the application parts, same values.
        Left = Start,
        Right = End,
        CENTER = Center,
        RIGHT = End
    }

    public enum bbDataFilterType
    {
        None,
        String,
        Number,
        DateTime,
        EnumOrBool,

        // Names used by the application parts: Enum is the enum/bool list filter; Custom, LIST,
        // Picklist and Select pick from listed values.
        Enum = EnumOrBool,
        Custom,
        LIST,
        Picklist,
        Select
    }

    public enum bbDataSortDirection
    {
        Ascending,
        Descending,
        ASCENDING = Ascending,
        DESCENDING = Descending,
        None = 2
    }
}
