namespace BB.Layout
{
    /// <summary>
    /// Layout profile of the device's screen.
    /// </summary>
    public enum LayoutProfile
    {
        Mobile,
        NotMobile,
        Phone,
        Tablet
    }
}
