/*
 * Holds one CompanyInfo from each of the DBR00 and DBR01 server API namespaces.
 */
namespace lornerex.NorvaBex.Core.Services.DBRIII
{
    public class bbDBRIII_CompanyInfos
    {
        public DBR00.Server.API.CompanyInfo Info00 { get; set; }
        public DBR01.Server.API.CompanyInfo Info01 { get; set; }
        public bbDBRIII_CompanyInfos()
        {
        }
    }
}
