namespace 돛
{
    /// <summary>A comment attached to a finding type (Finding.ckq): its text.</summary>
    internal abstract class 돀
    {
        public abstract string 덷();
    }
}
