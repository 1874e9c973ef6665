using System.Linq;

namespace lornerex.NorvaBex.Mishmash
{
    /// <summary>
    /// The regulations the evaluation engine knows, under the names the evaluator's readable form
    /// (bbWelmerio_Core_Engine_API) uses: the norm registry 돎.EvaluationTypeRegistry.
    /// </summary>
    internal static class bbRegulations
    {
        /// <summary>The current norm entries (with the sub-norms if asked), the registry loaded first.</summary>
        public static bbRegulation[] GetClasses(bool includeSubNorms)
        {
            global::돎.DriverEvaluation.덷();
            return global::돎.EvaluationTypeRegistry.덷(includeSubNorms).Select(entry => new bbRegulation(entry)).ToArray();
        }

        /// <summary>The norm in force under the name, or null.</summary>
        public static bbRegulationNorm Instantiate(string name)
        {
            global::돎.DriverEvaluation.덷();
            global::돛.Norm norm = global::돎.EvaluationTypeRegistry.덷(name);
            return norm == null ? null : new bbRegulationNorm(norm);
        }
    }

    /// <summary>A norm entry of the registry (돛.NormEntry).</summary>
    internal class bbRegulation
    {
        private readonly global::돛.NormEntry entry;

        internal bbRegulation(global::돛.NormEntry entry)
        {
            this.entry = entry;
        }

        public string GetName() => entry.덷();

        /// <summary>The norm's description (the entry's index: the text the norm gives).</summary>
        public string GetDescription() => entry.뎡();

        public bbRegulationGroup GetGroup() => new bbRegulationGroup(entry.뎜());

        /// <summary>The registry keeps no country per norm.</summary>
        public string GetCountryCode() => "";

        /// <summary>A sub-norm entry (a part of a norm, listed under it).</summary>
        public bool IsMiniDaily() => entry.돖();
    }

    /// <summary>A norm of the registry (돛.Norm).</summary>
    internal class bbRegulationNorm
    {
        private readonly global::돛.Norm norm;

        internal bbRegulationNorm(global::돛.Norm norm)
        {
            this.norm = norm;
        }

        /// <summary>The norm the assignments fall back to when none is given (AssignmentRegistry's default).</summary>
        public bool IsDefault() => norm.돇() == d.hb.뎚뎗();
    }

    /// <summary>A norm group (돛.NormGroup).</summary>
    internal class bbRegulationGroup
    {
        private readonly global::돛.NormGroup group;

        internal bbRegulationGroup(global::돛.NormGroup group)
        {
            this.group = group;
        }

        /// <summary>
        /// The driving-time group (돖.DriverWorkGroup, whose norms are the EU regulations 561/2006 and AETR) is
        /// "EU"; the working-time group is "Other".
        /// </summary>
        public string GetCode() => group is global::돖.DriverWorkGroup ? "EU" : "Other";
    }
}
