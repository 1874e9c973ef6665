namespace IXTALOR.Migration
{
    /// <summary>
    /// The role of a client when its game moves to another node.
    /// </summary>
    public enum MigrationMode
    {
        Primary
    }
}
