namespace BB.Layout
{
    /// <summary>
    /// Only two profiles exist, so code may treat them as an exhaustive pair.
    /// </summary>
    public enum LayoutProfile
    {
        Mobile,
        NotMobile
    }
}
