/*
 * Maps each second generation driver card file to a record object. Each class derives from
 * CardFileReader, holds one public record field created at construction, and passes the stream to
 * that record in its ReadData override. The count argument, 0 by default, goes on only to records
 * whose read takes a length; the other readers ignore it. Parsed content stays in the reader's
 * field after ReadData returns, so callers take their results from there.
 */
using System.IO;

// The readers of the second generation driver card files (DTCO_CardFileStructure registers them
// with the card file set); each reads its file into its record.

namespace 돇
{
    /// <summary>EF_Application_Identification.</summary>
    internal class DriverApplicationIdentificationG2 : global::돎.CardFileReader
    {
        /// <summary>
        /// Built with the constructor argument true, as are the records of VehiclesUsedG2 and
        /// PlacesG2. The V2 identification file uses a separate type with no argument.
        /// </summary>
        public global::돎.DriverCardApplicationIdentification amo = new global::돎.DriverCardApplicationIdentification(true);

        /// <summary>
        /// Ignores count; the record's read takes no length here.
        /// </summary>
        public override void ReadData(Stream stream, int count = 0)
        {
            amo.덷(stream);
        }
    }

    /// <summary>EF_CardMA_Certificate.</summary>
    internal class CardMaCertificateG2 : global::돎.CardFileReader
    {
        public global::돛.뎪 amp = new global::돛.뎪();

        public override void ReadData(Stream stream, int count = 0)
        {
            // Passes count to 뎪.Read unchanged. The same type and call serve all four certificate
            // files.
            amp.Read(stream, count);
        }
    }

    /// <summary>EF_CardSign_Certificate.</summary>
    internal class CardSignCertificateG2 : global::돎.CardFileReader
    {
        public global::돛.뎪 amq = new global::돛.뎪();

        public override void ReadData(Stream stream, int count = 0)
        {
            // The same reading as CardMaCertificateG2; only the file differs.
            amq.Read(stream, count);
        }
    }

    /// <summary>EF_CA_Certificate.</summary>
    internal class CaCertificateG2 : global::돎.CardFileReader
    {
        public global::돛.뎪 amr = new global::돛.뎪();

        public override void ReadData(Stream stream, int count = 0)
        {
            amr.Read(stream, count);
        }
    }

    /// <summary>EF_Link_Certificate.</summary>
    internal class LinkCertificateG2 : global::돎.CardFileReader
    {
        public global::돛.뎪 ams = new global::돛.뎪();

        public override void ReadData(Stream stream, int count = 0)
        {
            // Each certificate reader holds its own 뎪, so the four certificates never share an
            // instance.
            ams.Read(stream, count);
        }
    }

    /// <summary>EF_Card_Download.</summary>
    internal class DriverCardDownloadG2 : global::돎.CardFileReader
    {
        public global::돛.뎬 amv = new global::돛.뎬();

        public override void ReadData(Stream stream, int count = 0)
        {
            // Always passes the length 4, whatever count holds.
            amv.덷(stream, 4);
        }
    }

    /// <summary>EF_Driving_Licence_Info.</summary>
    internal class DrivingLicenceInfoG2 : global::돎.CardFileReader
    {
        public global::뎡.CardDrivingLicenceInformation amw = new global::뎡.CardDrivingLicenceInformation();

        public override void ReadData(Stream stream, int count = 0)
        {
            // Ignores count, like the other readers whose record reads without a length.
            amw.덷(stream);
        }
    }

    /// <summary>EF_Events_Data.</summary>
    internal class EventsDataG2 : global::돎.CardFileReader
    {
        public global::돎.CardEventData amx = new global::돎.CardEventData();

        public override void ReadData(Stream stream, int count = 0)
        {
            // Count reaches the record unchanged, so a call without it hands the record 0.
            amx.덷(stream, count);
        }
    }

    /// <summary>EF_Faults_Data.</summary>
    internal class FaultsDataG2 : global::돎.CardFileReader
    {
        public global::돎.CardFaultData amy = new global::돎.CardFaultData();

        public override void ReadData(Stream stream, int count = 0)
        {
            amy.덷(stream, count);
        }
    }

    /// <summary>EF_Driver_Activity_Data.</summary>
    internal class DriverActivityG2 : global::돎.CardFileReader
    {
        public global::돎.CardDriverActivity amz = new global::돎.CardDriverActivity();

        public override void ReadData(Stream stream, int count = 0)
        {
            amz.덷(stream, count);
        }
    }

    /// <summary>EF_Vehicles_Used.</summary>
    internal class VehiclesUsedG2 : global::돎.CardFileReader
    {
        public global::돎.CardVehiclesUsed ana = new global::돎.CardVehiclesUsed(true);

        public override void ReadData(Stream stream, int count = 0)
        {
            // The record is built with true and gets count passed through, as in PlacesG2.
            ana.덷(stream, count);
        }
    }

    /// <summary>EF_Places.</summary>
    internal class PlacesG2 : global::돎.CardFileReader
    {
        public global::돎.CardPlaceDailyWorkPeriod anb = new global::돎.CardPlaceDailyWorkPeriod(true);

        public override void ReadData(Stream stream, int count = 0)
        {
            anb.덷(stream, count);
        }
    }

    /// <summary>EF_Current_Usage.</summary>
    internal class CurrentUsageG2 : global::돎.CardFileReader
    {
        public global::돎.CardCurrentUse anc = new global::돎.CardCurrentUse();

        public override void ReadData(Stream stream, int count = 0)
        {
            // Count is ignored here and in ControlActivityDataG2.
            anc.덷(stream);
        }
    }

    /// <summary>EF_Control_Activity_Data.</summary>
    internal class ControlActivityDataG2 : global::돎.CardFileReader
    {
        public global::돎.CardControlActivityDataRecord anh = new global::돎.CardControlActivityDataRecord();

        public override void ReadData(Stream stream, int count = 0)
        {
            anh.덷(stream);
        }
    }

    /// <summary>EF_Specific_Conditions.</summary>
    internal class SpecificConditionsG2 : global::돎.CardFileReader
    {
        public global::돎.CardSpecificConditions ane = new global::돎.CardSpecificConditions();

        public override void ReadData(Stream stream, int count = 0)
        {
            // Count is passed through, as for the other variable record files.
            ane.덷(stream, count);
        }
    }

    /// <summary>EF_VehicleUnits_Used.</summary>
    internal class VehicleUnitsUsedG2 : global::돎.CardFileReader
    {
        public global::돎.CardVehicleUnitsUsed anf = new global::돎.CardVehicleUnitsUsed();

        public override void ReadData(Stream stream, int count = 0)
        {
            anf.덷(stream, count);
        }
    }

    /// <summary>EF_GNSS_Places.</summary>
    internal class GnssPlacesG2 : global::돎.CardFileReader
    {
        public global::돎.CardGnssAccumulatedDriving ang = new global::돎.CardGnssAccumulatedDriving();

        public override void ReadData(Stream stream, int count = 0)
        {
            ang.덷(stream, count);
        }
    }

    /// <summary>EF_Application_Identification_V2.</summary>
    internal class DriverApplicationIdentificationV2 : global::돎.CardFileReader
    {
        public global::돎.DriverCardApplicationIdentificationV2 ani = new global::돎.DriverCardApplicationIdentificationV2();

        public override void ReadData(Stream stream, int count = 0)
        {
            // Count is ignored, like in DriverApplicationIdentificationG2, though the record type
            // differs.
            ani.덷(stream);
        }
    }

    /// <summary>EF_Places_Authentication.</summary>
    internal class PlacesAuthenticationG2 : global::돎.CardFileReader
    {
        /// <summary>
        /// The same record type as GnssPlacesAuthenticationG2, but each reader has its own
        /// instance, so the two files' records stay apart.
        /// </summary>
        public global::돎.CardAuthenticationRecords anj = new global::돎.CardAuthenticationRecords();

        public override void ReadData(Stream stream, int count = 0)
        {
            anj.덷(stream, count);
        }
    }

    /// <summary>EF_GNSS_Places_Authentication.</summary>
    internal class GnssPlacesAuthenticationG2 : global::돎.CardFileReader
    {
        public global::돎.CardAuthenticationRecords ank = new global::돎.CardAuthenticationRecords();

        public override void ReadData(Stream stream, int count = 0)
        {
            ank.덷(stream, count);
        }
    }

    /// <summary>EF_Border_Crossings.</summary>
    internal class BorderCrossingsG2 : global::돎.CardFileReader
    {
        public global::돎.CardBorderCrossings anl = new global::돎.CardBorderCrossings();

        public override void ReadData(Stream stream, int count = 0)
        {
            anl.덷(stream, count);
        }
    }

    /// <summary>EF_Load_Unload_Operations.</summary>
    internal class LoadUnloadOperationsG2 : global::돎.CardFileReader
    {
        public global::돎.CardLoadUnloadOperations anm = new global::돎.CardLoadUnloadOperations();

        public override void ReadData(Stream stream, int count = 0)
        {
            anm.덷(stream, count);
        }
    }

    /// <summary>EF_Load_Type_Entries.</summary>
    internal class LoadTypeEntriesG2 : global::돎.CardFileReader
    {
        public global::돎.CardLoadTypeEntries ann = new global::돎.CardLoadTypeEntries();

        public override void ReadData(Stream stream, int count = 0)
        {
            // Count is passed through unchanged, as in the load and unload reader above.
            ann.덷(stream, count);
        }
    }

    /// <summary>EF_Identification: the card identification and the driver card holder identification.</summary>
    internal class DriverIdentificationG2 : global::돎.CardFileReader
    {
        public global::돎.CardIdentification amt = new global::돎.CardIdentification();

        public global::돎.DriverCardHolderIdentification amu = new global::돎.DriverCardHolderIdentification();

        /// <summary>
        /// Two records come from one stream in sequence: amu starts where amt ends, so the order
        /// must stay. Count is ignored.
        /// </summary>
        public override void ReadData(Stream stream, int count = 0)
        {
            amt.덷(stream);
            amu.덷(stream);
        }
    }
}
