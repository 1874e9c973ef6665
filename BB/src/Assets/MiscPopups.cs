namespace BB.Assets
{
    /// <summary>
    /// Content asset paths and packages of the miscellaneous popups that name their content by
    /// constant (content-socket attributes).
    /// </summary>
    public static class MiscPopups
    {
        public static class TeamTooltip
        {
            public const string Path = "Content/PipelineAssets/Views/team_tooltip";
            public const string Package = "BB";
        }
    }
}
