namespace lornerex.App.Data
{
    public enum bbDataColumnAlignment
    {
        Start,
        Center,
        End
    }

    public enum bbDataFilterType
    {
        None,
        String,
        Number,
        DateTime,
        EnumOrBool
    }

    public enum bbDataSortDirection
    {
        Ascending,
        Descending
    }
}
