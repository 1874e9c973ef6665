namespace BB.Slots.Common
{
    /// <summary>
    /// Names of the scene states the slot views switch their nodes to.
    /// </summary>
    internal static class SlotStates
    {
        public const string Default = "default";
        public const string Show = "show";
    }
}
