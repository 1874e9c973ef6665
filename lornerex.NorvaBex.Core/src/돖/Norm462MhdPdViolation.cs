/*
 * Base for every finding of this norm: supplies the norm's localized name and two d.hb values
 * shared by all subclasses.
 */
using lornerex.NorvaBex.API.Localization;

namespace 돖
{
    abstract class Norm462MhdPdViolation : 돛.Finding
    {
        public override string 뎛()
        {
            return (string)locMessages.n_462_MHD_PD_norma;
        }

        public override string 돏()
        {
            return d.hb.돒뎥();
        }

        public override string 돀()
        {
            return d.hb.돒돈();
        }
    }
}
