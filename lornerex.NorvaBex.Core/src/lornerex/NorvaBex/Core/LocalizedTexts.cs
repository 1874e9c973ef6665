/*
 * Declares fifty-two static localization entries, Text01 to Text52. Each is constructed from two
 * d.hb values, BASIC priority and null as the last argument. Static initializers run in textual
 * order the first time the class is used, so all entries exist as soon as any one of them is read.
 */
namespace lornerex.NorvaBex.Core
{
    internal static class LocalizedTexts
    {
        /// <summary>
        /// The first argument changes from field to field, but some second arguments repeat.
        /// Text01, Text13 and Text51 all pass d.hb.돡(), so they share the second value under
        /// different first values.
        /// </summary>
        public static lornerex.App.Localization.bbLoc Text01 = new lornerex.App.Localization.bbLoc(d.hb.뎟(), d.hb.돡(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        /// <summary>
        /// Text02, Text14 and Text52 likewise share d.hb.뎰() as their second argument.
        /// </summary>
        public static lornerex.App.Localization.bbLoc Text02 = new lornerex.App.Localization.bbLoc(d.hb.돆(), d.hb.뎰(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text03 = new lornerex.App.Localization.bbLoc(d.hb.뎃(), d.hb.돋(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text04 = new lornerex.App.Localization.bbLoc(d.hb.뎄(), d.hb.돗(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text05 = new lornerex.App.Localization.bbLoc(d.hb.덮(), d.hb.돐(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text06 = new lornerex.App.Localization.bbLoc(d.hb.덻(), d.hb.돫(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        /// <summary>
        /// From here on, both arguments come from d.hb members whose names start with 돎, until
        /// Text13 reuses Text01's second argument.
        /// </summary>
        public static lornerex.App.Localization.bbLoc Text07 = new lornerex.App.Localization.bbLoc(d.hb.돟(), d.hb.돎덷(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text08 = new lornerex.App.Localization.bbLoc(d.hb.돎돎(), d.hb.돎돛(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text09 = new lornerex.App.Localization.bbLoc(d.hb.돎돇(), d.hb.돎돖(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text10 = new lornerex.App.Localization.bbLoc(d.hb.돎뎜(), d.hb.돎뎡(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text11 = new lornerex.App.Localization.bbLoc(d.hb.돎뎙(), d.hb.돎덳(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text12 = new lornerex.App.Localization.bbLoc(d.hb.돎뎛(), d.hb.돎돏(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        /// <summary>
        /// Reuses the second argument of Text01.
        /// </summary>
        public static lornerex.App.Localization.bbLoc Text13 = new lornerex.App.Localization.bbLoc(d.hb.돎돀(), d.hb.돡(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        /// <summary>
        /// Reuses the second argument of Text02.
        /// </summary>
        public static lornerex.App.Localization.bbLoc Text14 = new lornerex.App.Localization.bbLoc(d.hb.돎뎚(), d.hb.뎰(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text15 = new lornerex.App.Localization.bbLoc(d.hb.돎뎓(), d.hb.돎덵(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text16 = new lornerex.App.Localization.bbLoc(d.hb.돎돒(), d.hb.돎돔(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text17 = new lornerex.App.Localization.bbLoc(d.hb.돎돢(), d.hb.돎뎴(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text18 = new lornerex.App.Localization.bbLoc(d.hb.돎뎽(), d.hb.돎돬(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text19 = new lornerex.App.Localization.bbLoc(d.hb.돎델(), d.hb.돎뎳(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text20 = new lornerex.App.Localization.bbLoc(d.hb.돎덹(), d.hb.돎뎺(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text21 = new lornerex.App.Localization.bbLoc(d.hb.돎독(), d.hb.돎돤(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text22 = new lornerex.App.Localization.bbLoc(d.hb.돎뎔(), d.hb.돎뎫(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text23 = new lornerex.App.Localization.bbLoc(d.hb.돎뎇(), d.hb.돎돌(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text24 = new lornerex.App.Localization.bbLoc(d.hb.돎덿(), d.hb.돎돣(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text25 = new lornerex.App.Localization.bbLoc(d.hb.돎뎵(), d.hb.돎뎨(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text26 = new lornerex.App.Localization.bbLoc(d.hb.돎돝(), d.hb.돎뎹(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text27 = new lornerex.App.Localization.bbLoc(d.hb.돎뎧(), d.hb.돎뎣(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text28 = new lornerex.App.Localization.bbLoc(d.hb.돎뎥(), d.hb.돎뎘(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text29 = new lornerex.App.Localization.bbLoc(d.hb.돎뎝(), d.hb.돎뎾(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text30 = new lornerex.App.Localization.bbLoc(d.hb.돎데(), d.hb.돎뎲(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text31 = new lornerex.App.Localization.bbLoc(d.hb.돎뎮(), d.hb.돎뎆(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text32 = new lornerex.App.Localization.bbLoc(d.hb.돎뎭(), d.hb.돎뎿(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text33 = new lornerex.App.Localization.bbLoc(d.hb.돎돞(), d.hb.돎돪(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text34 = new lornerex.App.Localization.bbLoc(d.hb.돎덼(), d.hb.돎덱(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text35 = new lornerex.App.Localization.bbLoc(d.hb.돎뎎(), d.hb.돎뎋(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text36 = new lornerex.App.Localization.bbLoc(d.hb.돎돥(), d.hb.돎돉(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text37 = new lornerex.App.Localization.bbLoc(d.hb.돎돑(), d.hb.돎돈(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text38 = new lornerex.App.Localization.bbLoc(d.hb.돎뎦(), d.hb.돎돩(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text39 = new lornerex.App.Localization.bbLoc(d.hb.돎돚(), d.hb.돎돦(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text40 = new lornerex.App.Localization.bbLoc(d.hb.돎뎼(), d.hb.돎동(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text41 = new lornerex.App.Localization.bbLoc(d.hb.돎뎤(), d.hb.돎뎩(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text42 = new lornerex.App.Localization.bbLoc(d.hb.돎돓(), d.hb.돎도(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text43 = new lornerex.App.Localization.bbLoc(d.hb.돎뎪(), d.hb.돎덺(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text44 = new lornerex.App.Localization.bbLoc(d.hb.돎뎂(), d.hb.돎돨(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text45 = new lornerex.App.Localization.bbLoc(d.hb.돎돂(), d.hb.돎덾(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text46 = new lornerex.App.Localization.bbLoc(d.hb.돎뎻(), d.hb.돎뎀(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text47 = new lornerex.App.Localization.bbLoc(d.hb.돎덶(), d.hb.돎덭(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text48 = new lornerex.App.Localization.bbLoc(d.hb.돎뎍(), d.hb.돎뎗(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text49 = new lornerex.App.Localization.bbLoc(d.hb.돎뎱(), d.hb.돎뎠(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        public static lornerex.App.Localization.bbLoc Text50 = new lornerex.App.Localization.bbLoc(d.hb.돎덽(), d.hb.돎뎏(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        /// <summary>
        /// Third use of the second argument shared with Text01 and Text13.
        /// </summary>
        public static lornerex.App.Localization.bbLoc Text51 = new lornerex.App.Localization.bbLoc(d.hb.돎돠(), d.hb.돡(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);

        /// <summary>
        /// Third use of the second argument shared with Text02 and Text14.
        /// </summary>
        public static lornerex.App.Localization.bbLoc Text52 = new lornerex.App.Localization.bbLoc(d.hb.돎뎐(), d.hb.뎰(), lornerex.App.Localization.bbLocalizationPriority.BASIC, null);
    }
}
