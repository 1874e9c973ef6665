namespace BB
{
    /// <summary>
    /// Counts within one run of the process: games created (GameInstanceIndex) and sign-ins
    /// (AuthSessionIndex). Both start at 0 and are raised by whoever starts a game or a session.
    /// </summary>
    public static class LaunchSession
    {
        public static int GameInstanceIndex;

        public static int AuthSessionIndex;
    }
}
