/*
 * Reads identification, software, calibration and sensor pairing data from a stream into small
 * holder types, one per field. Text fields request a fixed byte length (16, 4, 8 or 15) and pass
 * the array to a helper overload that returns the string kept in Value. The two-byte constants
 * combine a high byte and a low byte, and ExtendedSerialNumber turns its packed month-year field
 * into a decimal number while reading. Composite types call their parts' reads in a fixed order,
 * and that order is what lines each field up with its bytes.
 */
using System.IO;
using lornerex.App.Localization;
using lornerex.NorvaBex.Tools;
using d;
using 돛;

namespace 돎
{
	internal partial class VuPartNumber
	{
		/// <summary>
		/// Starts empty, so ToString does not return null before Read runs.
		/// </summary>
		public string Value = string.Empty;

		public void Read(Stream stream)
		{
			// Passes 16 as the length for the part number; the resulting array then goes to the
			// overload that yields the string.
			덷.RecordStreamHelper.덷(stream, out byte[] bytes, 16);
			Value = 덷.RecordStreamHelper.덷(bytes);
		}

		public override string ToString()
		{
			return Value;
		}
	}

	internal partial class ManufacturerCode
	{
		public byte Value;

		public override string ToString()
		{
			string result;
			// Only eight codes have their own string; any other byte, including 0, gets the
			// hb.돇돣() default.
			switch (Value)
			{
			case 16:
				result = hb.돇뎺();
				break;
			case 64:
				result = hb.돇독();
				break;
			case 65:
				result = hb.돇돤();
				break;
			case 128:
				result = hb.돇뎔();
				break;
			case 160:
				result = hb.돇뎫();
				break;
			case 161:
				result = hb.돇뎇();
				break;
			case 162:
				result = hb.돇돌();
				break;
			case 170:
				result = hb.돇덿();
				break;
			default:
				result = hb.돇돣();
				break;
			}
			return result;
		}

		public void Read(Stream stream)
		{
			덷.RecordStreamHelper.덷(stream, out Value);
		}
	}

	internal partial class ExtendedSerialNumber
	{
		[bbTreezNode("SerialNumber")]
		public uint SerialNumber;

		[bbTreezNode("MonthYear")]
		public ushort MonthYear;

		[bbTreezNode("_Type")]
		public byte Type;

		[bbTreezNode("ManufacturerCode")]
		public ManufacturerCode ManufacturerCode = new ManufacturerCode();

		public void Read(Stream stream)
		{
			덷.RecordStreamHelper.덷(stream, out SerialNumber);
			덷.RecordStreamHelper.덷(stream, out MonthYear);
			덷.RecordStreamHelper.덷(stream, out Type);
			// Treats the four nibbles of the raw value as decimal digits, month digits first and
			// then year digits: raw 0x0324 splits into 0, 3, 2 and 4, giving 324. Nibbles above 9
			// are not rejected, and the largest result, 16665 from 0xFFFF, still fits a ushort.
			int monthTens = (MonthYear & 0xF000) >> 12;
			int monthUnits = (MonthYear & 0xF00) >> 8;
			int yearTens = (MonthYear & 0xF0) >> 4;
			int yearUnits = MonthYear & 0xF;
			// Overwrites the raw value in place, so after Read the field holds the decimal form
			// and the packed bits are gone; decoding it a second time would give a different
			// number.
			MonthYear = (ushort)(monthTens * 1000 + monthUnits * 100 + yearTens * 10 + yearUnits);
			// Comes after the decode, which works only on the field already in memory and so does
			// not move the stream position.
			ManufacturerCode.Read(stream);
		}
	}
}

namespace 돛
{
	/// <summary>
	/// Empty subclass that gives the VU serial its own type over ExtendedSerialNumber.
	/// </summary>
	internal class VuSerialNumber : global::돎.ExtendedSerialNumber
	{
	}
}

namespace 돎
{
	internal partial class VuSoftwareVersion
	{
		public string Value = string.Empty;

		public void Read(Stream stream)
		{
			덷.RecordStreamHelper.덷(stream, out byte[] bytes, 4);
			Value = 덷.RecordStreamHelper.덷(bytes);
		}

		public override string ToString()
		{
			return Value;
		}
	}
}

namespace 뎡
{
	internal class VuSoftInstallationDate : 돛.뎬
	{
	}
}

namespace 돎
{
	internal partial class VuSoftwareIdentification
	{
		[bbTreezNode("VuSoftwareVersion")]
		public VuSoftwareVersion VuSoftwareVersion = new VuSoftwareVersion();

		[bbTreezNode("VuSoftInstallationDate")]
		public global::뎡.VuSoftInstallationDate VuSoftInstallationDate = new global::뎡.VuSoftInstallationDate();

		public void Read(Stream stream)
		{
			// Version first, then installation date; each read continues where the previous one
			// stopped.
			VuSoftwareVersion.Read(stream);
			VuSoftInstallationDate.덷(stream, 4);
		}
	}
}

namespace 뎡
{
	internal class VuManufacturingDate : 돛.뎬
	{
	}
}

namespace 돎
{
	internal partial class VuApprovalNumber
	{
		public string Value = string.Empty;

		public void Read(Stream stream)
		{
			덷.RecordStreamHelper.덷(stream, out byte[] bytes, 8);
			Value = 덷.RecordStreamHelper.덷(bytes);
		}
	}

	internal partial class VuIdentification
	{
		[bbTreezNode("VuManufacturerName")]
		public VuManufacturerName VuManufacturerName = new VuManufacturerName();

		[bbTreezNode("VuManufacturerAddress")]
		public VuManufacturerAddress VuManufacturerAddress = new VuManufacturerAddress();

		[bbTreezNode("VuPartNumber")]
		public VuPartNumber VuPartNumber = new VuPartNumber();

		[bbTreezNode("VuSerialNumber", false)]
		public VuSerialNumber VuSerialNumber = new VuSerialNumber();

		[bbTreezNode("VuSoftwareIdentification", false)]
		public VuSoftwareIdentification VuSoftwareIdentification = new VuSoftwareIdentification();

		[bbTreezNode("VuManufacturingDate")]
		public global::뎡.VuManufacturingDate VuManufacturingDate = new global::뎡.VuManufacturingDate();

		[bbTreezNode("VuApprovaNumber")]
		public VuApprovalNumber VuApprovalNumber = new VuApprovalNumber();

		public void Read(Stream stream)
		{
			// Seven reads in fixed order: name, address, part number, serial, software
			// identification, manufacturing date and approval number.
			VuManufacturerName.덷(stream);
			VuManufacturerAddress.덷(stream);
			VuPartNumber.Read(stream);
			VuSerialNumber.Read(stream);
			VuSoftwareIdentification.Read(stream);
			VuManufacturingDate.덷(stream, 4);
			VuApprovalNumber.Read(stream);
		}
	}
}

namespace 돎
{
	internal class TDesSessionKey
	{
		public byte[] KeyA;

		public byte[] KeyB;

		public void Read(Stream stream)
		{
			// KeyA and KeyB are read back to back, each with 8 passed as the length; until Read
			// runs, both arrays are null.
			덷.RecordStreamHelper.덷(stream, out KeyA, 8);
			덷.RecordStreamHelper.덷(stream, out KeyB, 8);
		}
	}
}

namespace 돛
{
	internal class VuTDesSessionKey : global::돎.TDesSessionKey
	{
	}

}

namespace 돎
{
	internal partial class SensorApprovalNumber
	{
		public string Value = string.Empty;

		public void Read(Stream stream)
		{
			덷.RecordStreamHelper.덷(stream, out byte[] bytes, 8);
			Value = 덷.RecordStreamHelper.덷(bytes);
		}

		public override string ToString()
		{
			return Value;
		}
	}
}

namespace 뎡
{
	internal class SensorPairingDateFirst : 돛.뎬
	{
	}
}

namespace 돎
{
	internal partial class SensorPaired
	{
		[bbTreezNode("SensorSerialNumber", false)]
		public 돛.SensorSerialNumber SensorSerialNumber = new 돛.SensorSerialNumber();

		[bbTreezNode("SensorApprovalNumber")]
		public SensorApprovalNumber SensorApprovalNumber = new SensorApprovalNumber();

		[bbTreezNode("SensorPairingDateFirst")]
		public global::뎡.SensorPairingDateFirst SensorPairingDateFirst = new global::뎡.SensorPairingDateFirst();

		public void Read(Stream stream)
		{
			// Serial number, approval number, then first pairing date, in stream order.
			SensorSerialNumber.Read(stream);
			SensorApprovalNumber.Read(stream);
			SensorPairingDateFirst.덷(stream, 4);
		}
	}

	internal partial class CalibrationPurpose
	{
		/// <summary>
		/// Static, so it is built once when the type is first used and shared by every instance;
		/// only this entry passes an explicit bbLocalizationPriority.
		/// </summary>
		public static bbLoc LocReservedValue = new bbLoc(hb.돇뎵(), hb.돇뎨(), bbLocalizationPriority.Normal);

		public static bbLoc LocActivation = new bbLoc(hb.돇돝(), hb.돇뎹());

		public static bbLoc LocFirstInstallation = new bbLoc(hb.돇뎧(), hb.돇뎣());

		public static bbLoc LocInstallation = new bbLoc(hb.돇뎥(), hb.돇뎘());

		public static bbLoc LocPeriodicInspection = new bbLoc(hb.돇뎝(), hb.돇뎾());

		public static bbLoc LocVrnEntryByCompany = new bbLoc(hb.돇데(), hb.돇뎲());

		public static bbLoc LocTimeAdjustmentWithoutCalibration = new bbLoc(hb.돇뎮(), hb.돇뎆());

		public static bbLoc LocReservedForFutureUse = new bbLoc(hb.돇뎭(), hb.돇뎿());

		public static bbLoc LocManufacturerSpecific = new bbLoc(hb.돇돞(), hb.돇돪());

		public byte Value;

		/// <summary>
		/// Returns bbLoc values from a string method, which relies on a conversion from bbLoc to
		/// string. Value 0 gives LocReservedValue, 1 to 6 each have an entry, 7 to 127 give
		/// LocReservedForFutureUse and 128 to 255 give LocManufacturerSpecific; for example, 4
		/// gives LocPeriodicInspection.
		/// </summary>
		public override string ToString()
		{
			if (Value == 0)
			{
				return LocReservedValue;
			}
			if (Value == 1)
			{
				return LocActivation;
			}
			if (Value == 2)
			{
				return LocFirstInstallation;
			}
			if (Value == 3)
			{
				return LocInstallation;
			}
			if (Value == 4)
			{
				return LocPeriodicInspection;
			}
			if (Value == 5)
			{
				return LocVrnEntryByCompany;
			}
			if (Value == 6)
			{
				return LocTimeAdjustmentWithoutCalibration;
			}
			if (Value >= 7 && Value <= 127)
			{
				return LocReservedForFutureUse;
			}
			return LocManufacturerSpecific;
		}

		public void Read(Stream stream)
		{
			덷.RecordStreamHelper.덷(stream, out Value);
		}
	}

	internal partial class WVehicleCharacteristicConstant
	{
		public ushort Value;

		public override string ToString()
		{
			return Value.ToString();
		}

		public void Read(Stream stream)
		{
			덷.RecordStreamHelper.덷(stream, out byte high);
			덷.RecordStreamHelper.덷(stream, out byte low);
			// High byte first: bytes 0x1F then 0x40 give 31 * 256 + 64 = 8000. The largest pair,
			// 0xFF 0xFF, gives 65535, so the cast to ushort never truncates.
			Value = (ushort)(high * 256 + low);
		}
	}

	internal partial class KConstantOfRecordingEquipment
	{
		public ushort Value;

		public override string ToString()
		{
			return Value.ToString();
		}

		public void Read(Stream stream)
		{
			덷.RecordStreamHelper.덷(stream, out byte high);
			덷.RecordStreamHelper.덷(stream, out byte low);
			// Same high-then-low combination as WVehicleCharacteristicConstant, so bytes 0x1F and
			// 0x40 again give 8000.
			Value = (ushort)(high * 256 + low);
		}
	}

	internal class LTyreCircumference
	{
		public ushort Value;

		public override string ToString()
		{
			return Value.ToString();
		}

		public void Read(Stream stream)
		{
			덷.RecordStreamHelper.덷(stream, out byte high);
			덷.RecordStreamHelper.덷(stream, out byte low);
			// Same high-then-low combination as the two constants above.
			Value = (ushort)(high * 256 + low);
		}
	}

	internal partial class TyreSize
	{
		public string Value = string.Empty;

		public void Read(Stream stream)
		{
			// Passes 15 as the length for the tyre size text.
			덷.RecordStreamHelper.덷(stream, out byte[] bytes, 15);
			Value = 덷.RecordStreamHelper.덷(bytes);
		}

		public override string ToString()
		{
			return Value;
		}
	}
}

namespace 돛
{
	internal class SpeedAuthorised : global::돎.Speed
	{
		/// <summary>
		/// yw only forwards to the inherited Read, so calling either one fills the same Value.
		/// </summary>
		public void yw(Stream stream) => Read(stream);

	}
}
