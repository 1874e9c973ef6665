/*
 * Serves as the base for parsed tachograph cards. It owns the CardFileSet a card was read from,
 * records its card type and generation, and reads two shared files before any subclass constructor
 * body runs. The static factory reads a stream into a CardFileSet and picks the subclass from the
 * card type, of which only type 0 is handled. 뎛 computes the card-wide signature status through
 * the subclass's 덷(), then merges in a per-unit status from 덷(unit) for every unit except four
 * identifiers.
 */
using lornerex.NorvaBex.API.Interface;
using d;
using System;
using System.IO;

namespace 돎
{
    /// <summary>
    /// The root class of all EU tachograph cards.
    /// </summary>
    internal abstract class TachographCard
    {
        #region Card properties
        private TachographCardType cardType;

        [System.Runtime.CompilerServices.SpecialName]
        public TachographCardType 뎜()
        {
            return cardType;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void 덷(TachographCardType value)
        {
            cardType = value;
        }

        /// <summary>
        /// Starts as 덷, but the constructor replaces it with the file set's generation.
        /// </summary>
        private CardGeneration generation = CardGeneration.덷;

        [System.Runtime.CompilerServices.SpecialName]
        public CardGeneration 뎡()
        {
            return generation;
        }

        private CardFileSet files = new CardFileSet();

        [System.Runtime.CompilerServices.SpecialName]
        public CardFileSet 뎙()
        {
            return files;
        }

        /// <summary>
        /// Holds 돇() until 뎛 runs; each 뎛 call recomputes it from scratch rather than merging into
        /// the earlier value.
        /// </summary>
        private global::덷.SignatureStatus signatureStatus = global::덷.SignatureStatus.돇();
        [System.Runtime.CompilerServices.SpecialName]
        public global::덷.SignatureStatus 덳()
        {
            return signatureStatus;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void 덷(global::덷.SignatureStatus value)
        {
            signatureStatus = value;
        }

        /// <summary>
        /// Harmonize the signature status symbols with the certification status of the units.
        /// </summary>
        public void 뎛()
        {
            /* Compute the validity of the signature over the whole card. */
            signatureStatus = this.덷();
            /* Compute the validity of all the units. */
            foreach (lornerex.NorvaBex.Tools.Tacho.Tacho_StructureSet unit in files.GetSets())
            {
                // The four ids listed here receive 돇() and are not merged into the card status;
                // 0x0002 and 0x0005 are the files the constructor reads into aqo and aqp.
                switch (unit.GetFileId())
                {
                    case 0x0005:
                    case 0x0002:
                    case 0x2F00:
                    case 0x2F01:
                        unit.SetStatus(global::덷.SignatureStatus.돇());
                        break;
                    default:
                        // Every other unit is checked by the subclass and merged into the card
                        // status, so the card status must already be computed; an exception from
                        // 덷(unit) leaves both the loop and 뎛.
                        unit.SetStatus(this.덷(unit));
                        /* Adjust the signature status symbol of the card. */
                        signatureStatus.덷(unit.GetStatus());
                        break;
                }
            }
        }
        #endregion

        #region Structure
        public global::돇.IccFile aqo = new global::돇.IccFile();

        public global::돇.IcFile aqp = new global::돇.IcFile();
        #endregion

        #region Constructor
        /// <summary>
        /// Runs before the subclass constructor body, so the file set, card type and generation are
        /// in place and files 2 and 5 are read before DriverCard looks up its generations.
        /// </summary>
        protected TachographCard(CardFileSet structure)
        {
            files = structure;
            cardType = structure.GetCardType();
            generation = structure.GetGeneration();
            structure.TryApply(aqo, 2, CardGeneration.덷, false, 0, true, false);
            structure.TryApply(aqp, 5, CardGeneration.덷, false, 0, true, false);
        }
        #endregion

        #region Static methods
        static public bool 덷(Stream stream)
        {
            return CardFileSet.IsCardFile(stream);
        }

        /// <summary>
        /// Only card type 0 is built, as DriverCard; any other type throws after the whole stream
        /// has been read.
        /// </summary>
        public static TachographCard 돎(Stream stream)
        {
            CardFileSet structure = new CardFileSet();
            structure.ReadFrom(stream);
            TachographCardType kind = structure.GetCardType();
            structure.GetGeneration();
            switch (kind)
            {
                case 0:
                    return new global::돇.DriverCard(structure);
                default:
                    throw new Exception(hb.돇돃());
            }
        }

        public static TachographCard 덷(byte[] data)
        {
            // The MemoryStream is disposed when parsing returns or throws.
            using (MemoryStream stream = new MemoryStream(data))
            {
                return 돎(stream);
            }
        }
        #endregion

        #region Instance methods
        /// <summary>
        /// Serializes the card through the file set's ToBinary.
        /// </summary>
        public byte[] 돏()
        {
            return files.ToBinary();
        }

        public abstract lornerex.NorvaBex.API.Interface.TachoCardInfo 돖();

        public abstract string 돎();

        public abstract System.DateTime 돛();

        public abstract System.DateTime 돇();

        public static lornerex.App.bbVersionText aqf = new lornerex.App.bbVersionText(hb.돇뎟(), hb.돇돡(), hb.돇돆());
        public static lornerex.App.bbVersionText aqg = new lornerex.App.bbVersionText(hb.돇뎰(), hb.돇뎃(), hb.돇돋());
        public static lornerex.App.bbVersionText aqh = new lornerex.App.bbVersionText(hb.돇뎄(), hb.돇돗(), hb.돇덮());
        public static lornerex.App.bbVersionText aqi = new lornerex.App.bbVersionText(hb.돇돐(), hb.돇덻(), hb.돇돫());
        public static lornerex.App.Localization.bbLoc aqj = new lornerex.App.Localization.bbLoc(hb.돇돟(), hb.돖덷(), lornerex.App.Localization.bbLocalizationPriority.Normal, null);

        /// <summary>
        /// Card-wide status that 뎛 uses as the starting value before unit statuses are merged in.
        /// </summary>
        protected abstract global::덷.SignatureStatus 덷();

        /// <summary>
        /// Per-unit status, called by 뎛 for each unit outside the four skipped ids.
        /// </summary>
        protected abstract global::덷.SignatureStatus 덷(lornerex.NorvaBex.Tools.Tacho.Tacho_StructureSet unit);
        #endregion
    }
}
