namespace PackageAttributes
{
    /// <summary>
    /// Imported statically by the Facelift HUD beside the other package attributes; the HUD uses none of its members.
    /// </summary>
    public static class Events
    {
    }
}
