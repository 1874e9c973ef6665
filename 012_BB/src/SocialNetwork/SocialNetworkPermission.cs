namespace BB.SocialNetwork
{
    /// <summary>
    /// Permissions that can be requested.
    /// </summary>
    public enum SocialNetworkPermission
    {
        Email,
        Friends,
        Sharing,
        Publish
    }
}
