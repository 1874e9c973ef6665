using System.IO;

namespace lornerex.NorvaBex.Mishmash
{
    /// <summary>
    /// A tachograph card file under the name the evaluator's readable form (bbWelmerio_Core_Engine_API)
    /// uses: the card model 돎.TachographCard read from the card file set (the driver card is Cards.bbCardFileGen1).
    /// </summary>
    internal class bbCardFile
    {
        internal readonly global::돎.TachographCard Model;

        protected bbCardFile(global::돎.TachographCard model)
        {
            Model = model;
        }

        /// <summary>Reads the card file set from the stream; a driver card gives a Cards.bbCardFileGen1.</summary>
        public static bbCardFile Parse(Stream stream)
        {
            global::돎.TachographCard model = global::돎.TachographCard.돎(stream);
            return model is global::돇.DriverCard driverCard ? new lornerex.NorvaBex.Cards.bbCardFileGen1(driverCard) : new bbCardFile(model);
        }

        /// <summary>Checks the signatures of the card and its files.</summary>
        public void Sign() => Model.뎛();

        public global::덷.ValidationResult GetVerification() => Model.덳();
    }

    /// <summary>
    /// A vehicle-unit download under the name the evaluator's readable form uses: VuDownloadFile.
    /// </summary>
    internal class bbVehicleFile : global::돎.VuDownloadFile
    {
        public void Parse(Stream stream) => Load(stream);

        public void Sign() => VerifySignatures();

        public string GetName() => BuildFileName();

        public global::덷.ValidationResult Verification => VerificationResult;

        public System.DateTime GetDate() => GetDownloadDate();

        /// <summary>The vehicle of the download, keyed by its VIN (the import loads the vehicle by the VIN it reads).</summary>
        public new lornerex.NorvaBex.API.Interface.Vehicle GetVehicle()
        {
            var vehicle = base.GetVehicle();
            vehicle.Identity = vehicle.Identification.VehicleIdentificationNumber;
            return vehicle;
        }
    }

    /// <summary>The outcome of a signature check, in the order of the levels of ValidationResult.</summary>
    internal enum bbCardVerificationState
    {
        Passed,
        Unchecked,
        Warning,
        Failed,
        Custom
    }

    internal static class bbCardVerification
    {
        public static bbCardVerificationState GetState(this global::덷.ValidationResult result) => (bbCardVerificationState)result.Level();
    }
}
