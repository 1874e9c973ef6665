namespace lornerex.NorvaBex.API.Startup
{
    /// <summary>
    /// The start hook API_WELMERIO_CORE.CreateAsync runs for the J_Welmerio_140 app type only. No file
    /// says what it starts; the desktop program (PortableApp) never reaches it, so it does nothing.
    /// </summary>
    internal static class Launcher
    {
        public static void Launch()
        {
        }
    }
}
