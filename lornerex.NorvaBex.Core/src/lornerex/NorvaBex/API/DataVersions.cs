/*
 * Publishes two integer constants, DataBuild set to 2 and Evaluation set to 24.
 */
namespace lornerex.NorvaBex.API
{
    public static class DataVersions
    {
        public const int DataBuild = 2; 
        public const int Evaluation = 24;
    }
}
