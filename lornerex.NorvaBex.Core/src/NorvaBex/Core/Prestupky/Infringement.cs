using lornerex.App.Localization;

namespace NorvaBex.Core.Prestupky
{
    /// <summary>
    /// One infringement found in a driver's data: the interval, the allowed and the found value,
    /// the explanation parameters, the related infringements and the inspector's decision.
    /// </summary>
    class Infringement
    {
        /// <summary>The quantity an infringement is measured on.</summary>
        public enum ParametrPrestupku { Nezadano, Rizeni, Odpocinek, TydenniDobaRizeni, DvoutydenniDobaRizeni, ObdobiOmezeni }

        /// <summary>Severity grade.</summary>
        public enum TypZavaznostPrestupku { MalaZavaznost, StredniZavaznosti, Zavazna, SilnaNeboOpakovana }

        /// <summary>The fine provision the infringement falls under.</summary>
        public enum SazbaPrestupku { s22_1, s22_2_awbx, s22_3 }

        public DateTime DatumCasOd { get; set; }

        public DateTime DatumCasDo { get; set; }

        /// <summary>Length of the interval in minutes.</summary>
        public double DoMinut => (DatumCasDo - DatumCasOd).TotalMinutes;

        public double Povoleno { get; private set; }

        public double Zjisteno { get; private set; }

        /// <summary>Parameters of the explanation text.</summary>
        public List<bbLocParam> Vysvetleni { get; } = new();

        /// <summary>The infringements this one is built from.</summary>
        public List<Infringement> _Souvisejici { get; } = new();

        /// <summary>The inspector's decision, where the type asks for one.</summary>
        public lornerex.NorvaBex.API.Infringement.DecisionInfo _DenniOdpocinek { get; set; }

        /// <summary>Sets the allowed limit and the value found.</summary>
        public void NastavPovolenoZjisteno(double povoleno, double zjisteno)
        {
            Povoleno = povoleno;
            Zjisteno = zjisteno;
        }
    }
}

namespace lornerex.NorvaBex.API.Infringement
{
    using static global::NorvaBex.Core.Prestupky.Infringement;

    /// <summary>Marks an infringement type that is no longer evaluated.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    class VypustenoAttribute : Attribute
    {
    }

    /// <summary>A decision attached to an infringement; its text says what was decided.</summary>
    abstract class DecisionInfo
    {
        public abstract string Popis { get; }
    }

    /// <summary>
    /// Base of an infringement type: what it is measured on, its text, severity and fine provision,
    /// the texts of the allowed value and of the interval, and the date from which it applies.
    /// </summary>
    abstract class InfringementType : global::NorvaBex.Core.Prestupky.Infringement
    {
        public virtual ParametrPrestupku ParametrPrestupku => ParametrPrestupku.Nezadano;

        public abstract bbLoc Typ { get; }

        public abstract TypZavaznostPrestupku Zavaznost { get; }

        public abstract SazbaPrestupku SazbaPrestupkuKZ { get; }

        public abstract string PovolenoText { get; }

        public abstract string DatumOdDatumDo4text { get; }

        public virtual string ZbyvaText => "";

        public virtual DateTime OmezeniOd => DateTime.MinValue;
    }
}
