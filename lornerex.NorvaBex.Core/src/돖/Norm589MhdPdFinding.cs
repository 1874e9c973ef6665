namespace 돖
{
    /// <summary>
    /// Base of the findings of the CZ NV 589/2006 norm for regular public transport (MHD PD): the
    /// norm name they are listed under.
    /// </summary>
    internal abstract class Norm589MhdPdFinding : 돛.Finding
    {
        public override string 뎛() => (string)lornerex.NorvaBex.API.Localization.locMessages.n_589_MHD_PD_norma;
    }
}
