namespace 돛
{
    /// <summary>A comment attached to a finding type (Finding.ckq): its text.</summary>
    internal abstract class FindingComment
    {
        public abstract string 덷();
    }
}
