/*
 * Decodes fault records, event records and overspeed counts from a stream, and turns the one-byte
 * fault and purpose codes into localized texts. VuFaultData and VuEventData first take a count,
 * then build that many VuFaultRecord or VuEventRecord objects. Each of those reads its fields in a
 * fixed order, each read starting where the previous one stopped, so the order of the Read calls
 * is what lines each field up with its bytes. EventFaultType and EventFaultRecordPurpose keep only
 * the raw byte and map it to bbLoc entries when asked. The records' ToString joins those texts
 * with the begin time for display.
 */
using System.Collections.Generic;
using System.IO;
using lornerex.App.Localization;
using d;
using lornerex.NorvaBex.Tools;
using 돛;

namespace 덷
{
	internal partial class EventFaultType
	{
		/// <summary>
		/// Raw code as read; every mapping method below tests this byte directly, so one object can
		/// be shown as a category, a detail or both.
		/// </summary>
		public byte Value;

		public void Read(Stream stream)
		{
			// Value is passed by out, so this helper call alone sets the field; no range check is
			// done here, and unlisted values are left to the mapping methods.
			RecordStreamHelper.덷(stream, out Value);
		}

		/// <summary>
		/// Splits 0 to 127 into blocks of sixteen codes each, so 83 falls in 80–95 and gives
		/// locZavadySouvisejiciSGNSS; every value from 128 to 255 passes all eight tests and ends
		/// at locSpecifickeProVyrobce.
		/// </summary>
		public bbLoc GetCategory()
		{
			if (Value >= 0 && Value <= 15)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locVseobecneUdalosti;
			}
			if (Value >= 16 && Value <= 31)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locUdalostiPokusuONaruseniZabezpeceniVu;
			}
			if (Value >= 32 && Value <= 47)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locUdalostiPokusuONaruseniZabezpeceniSnimac;
			}
			if (Value >= 48 && Value <= 63)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locZavadyZaznamovehoZarizeni;
			}
			if (Value >= 64 && Value <= 79)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locZavadyKarty;
			}
			if (Value >= 80 && Value <= 95)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locZavadySouvisejiciSGNSS;
			}
			if (Value >= 96 && Value <= 111)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locZavadySouvisejiciSModulemDalkoveKomunikace;
			}
			if (Value >= 112 && Value <= 127)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locZavadyRozhraniITS;
			}
			return lornerex.NorvaBex.API.Localization.locMessages.locSpecifickeProVyrobce;
		}

		public string GetCategoryText()
		{
			return GetCategory().GetText();
		}

		/// <summary>
		/// Maps single codes within each block; the first code of each block (0, 16, 32, 48, 64,
		/// 80, 96, 112) gives locZadneDalsiPodrobnosti, and any code not listed, such as 12, 40, 65
		/// or anything above 112, falls through to the default.
		/// </summary>
		public bbLoc GetDetail()
		{
			if (Value == 0)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locZadneDalsiPodrobnosti;
			}
			if (Value == 1)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locVlozeniNeplatneKarty;
			}
			if (Value == 2)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locKonfliktKaret;
			}
			if (Value == 3)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locCasovyPresah;
			}
			if (Value == 4)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locJizdaBezNaleziteKarty;
			}
			if (Value == 5)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locVlozeniKartyBehemRizeni;
			}
			if (Value == 6)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locPosledniRelaceKartyNebylaUzavrena;
			}
			if (Value == 7)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locPrekroceniPovoleneRychlosti;
			}
			if (Value == 8)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locPreruseniNapajeni;
			}
			if (Value == 9)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locChybaUdajuOPohybuVozidla;
			}
			if (Value == 10)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locNesouladUdajuOPohybu;
			}
			if (Value == 11)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locCasovyNesoulad;
			}
			if (Value == 16)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locZadneDalsiPodrobnosti;
			}
			if (Value == 17)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locChybaOvereniPravostiSnimacePohybu;
			}
			if (Value == 18)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locChybaOvereniPravostiKartyTachografu;
			}
			if (Value == 19)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locNeopravnenaVymenaSnimacePohybu;
			}
			if (Value == 20)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locChybaIntegrityVstupnichDatKarty;
			}
			if (Value == 21)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locChybaIntegrityUlozenychUzivatelskychDat;
			}
			if (Value == 22)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locChybaPrenosuDat;
			}
			if (Value == 23)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locNeopravneneOtevreniKrytu;
			}
			if (Value == 24)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locPoskozeniTechnickehoVybaveni;
			}
			if (Value == 32)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locZadneDalsiPodrobnosti;
			}
			if (Value == 33)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locChybaOvereniPravosti;
			}
			if (Value == 34)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locChybaIntegrityUlozenychDat;
			}
			if (Value == 35)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locVnitrniChybaPrenosuDat;
			}
			if (Value == 36)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locNeopravneneOtevreniKrytu;
			}
			if (Value == 37)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locPoskozeniTechnickehoVybaveni;
			}
			if (Value == 48)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locZadneDalsiPodrobnosti;
			}
			if (Value == 49)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locInterniZavadaCelkuVeVozidle;
			}
			if (Value == 50)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locZavadaTiskarny;
			}
			if (Value == 51)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locZavadaDispleje;
			}
			if (Value == 52)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locZavadaStahovani;
			}
			if (Value == 53)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locZavadaSnimace;
			}
			if (Value == 64)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locZadneDalsiPodrobnosti;
			}
			if (Value == 80)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locZadneDalsiPodrobnosti;
			}
			if (Value == 81)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locZavadaInternihoPrijimaceGNSS;
			}
			if (Value == 82)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locZavadaVnejsihoPrijimaceGNSS;
			}
			if (Value == 83)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locZavadaVnejsiKomunikaceGNSS;
			}
			if (Value == 84)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locNejsouUdajeOGNSSPoloze;
			}
			if (Value == 85)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locDetekceNepovoleneManipulaceSGNSS;
			}
			if (Value == 86)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locSkoncilaPlatnostCertifikatuGNSS;
			}
			if (Value == 96)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locZadneDalsiPodrobnosti;
			}
			if (Value == 97)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locZavadaModuluDalkoveKomunikace;
			}
			if (Value == 98)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locZavadaKomunikaceSModulemDalkoveKomunikace;
			}
			if (Value == 112)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locZadneDalsiPodrobnosti;
			}
			// This default also covers 128 to 255, so such a code gets locSpecifickeProVyrobce
			// from GetCategory but this entry here; for example, 200 shows both of those texts
			// together in ToString.
			return lornerex.NorvaBex.API.Localization.locMessages.locVyhrazenoProBudouci;
		}

		public string GetDetailText()
		{
			return GetDetail().GetText();
		}

		public override string ToString()
		{
			// Category text, then the hb.돈() string, then detail text; both lookups run again on
			// each call because nothing is cached.
			return GetCategoryText() + hb.돈() + GetDetailText();
		}
	}

	internal partial class EventFaultRecordPurpose
	{
		public byte Value;

		public void Read(Stream stream)
		{
			RecordStreamHelper.덷(stream, out Value);
		}

		/// <summary>
		/// Codes 0 to 7 each have their own entry, 8 to 127 give locVyhrazenoProBudouci and 128 to
		/// 255 give locSpecifickeProVyrobce, so every byte maps to an entry; for example, 3 gives
		/// locPosledniV10Dnech and 130 gives locSpecifickeProVyrobce.
		/// </summary>
		public bbLoc GetPurpose()
		{
			if (Value == 0)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locJednaZ10Nejnovejsich;
			}
			if (Value == 1)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locNejdelsiUdalostV10Dnech;
			}
			if (Value == 2)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locJednaZ5Nejdelsich;
			}
			if (Value == 3)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locPosledniV10Dnech;
			}
			if (Value == 4)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locNejvaznejsiV10;
			}
			if (Value == 5)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locJednaZ5Nejvaznejsich;
			}
			if (Value == 6)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locPrvniUdalosPoKalibraci;
			}
			if (Value == 7)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locAktivniUdalost;
			}
			if (Value >= 8 && Value <= 127)
			{
				return lornerex.NorvaBex.API.Localization.locMessages.locVyhrazenoProBudouci;
			}
			return lornerex.NorvaBex.API.Localization.locMessages.locSpecifickeProVyrobce;
		}

		public override string ToString()
		{
			return GetPurpose().GetText();
		}
	}

	internal partial class VuFaultRecord
	{
		/// <summary>
		/// All fields are created up front, so Read can fill them in place; the four card-number
		/// fields pass false in their bbTreezNode attribute, unlike the code and time fields.
		/// </summary>
		[bbTreezNode("FaultType")]
		public EventFaultType FaultType = new EventFaultType();

		[bbTreezNode("FaultRecordPurpose")]
		public EventFaultRecordPurpose FaultRecordPurpose = new EventFaultRecordPurpose();

		[bbTreezNode("FaultBeginTime")]
		public 뎬 FaultBeginTime = new 뎬();

		[bbTreezNode("FaultEndTime")]
		public 뎬 FaultEndTime = new 뎬();

		[bbTreezNode("CardNumberDriverSlotBegin", false)]
		public 뎯 CardNumberDriverSlotBegin = new 뎯();

		[bbTreezNode("CardNumberCodriverSlotBegin", false)]
		public 뎯 CardNumberCodriverSlotBegin = new 뎯();

		[bbTreezNode("CardNumberDriverSlotEnd", false)]
		public 뎯 CardNumberDriverSlotEnd = new 뎯();

		[bbTreezNode("CardNumberCodriverSlotEnd", false)]
		public 뎯 CardNumberCodriverSlotEnd = new 뎯();

		public override string ToString()
		{
			// Uses only the begin time and the fault type; the ?. guards cover fields a caller has
			// set to null, and a null part adds nothing to the concatenation.
			return hb.돇돬() + FaultBeginTime?.ToString() + hb.돈() + FaultType?.ToString();
		}

		public void Read(Stream stream)
		{
			// Reads type, purpose, both times and the four card numbers in this order; reordering
			// or dropping a call would shift every later field onto the wrong bytes.
			FaultType.Read(stream);
			FaultRecordPurpose.Read(stream);
			FaultBeginTime.덷(stream, 4);
			FaultEndTime.덷(stream, 4);
			CardNumberDriverSlotBegin.덷(stream);
			CardNumberCodriverSlotBegin.덷(stream);
			CardNumberDriverSlotEnd.덷(stream);
			CardNumberCodriverSlotEnd.덷(stream);
		}
	}

	/// <summary>
	/// Holds a count followed by that many fault records, read as one block.
	/// </summary>
	internal class VuFaultData
	{
		/// <summary>
		/// Read before the records and drives the loop, so 0 leaves the list empty and at most 255
		/// records are read.
		/// </summary>
		public byte NoOfVuFaults;

		[bbTreezNode("VuFaultRecords", false)]
		public List<VuFaultRecord> VuFaultRecords = new List<VuFaultRecord>();

		public void Read(Stream stream)
		{
			RecordStreamHelper.덷(stream, out NoOfVuFaults);
			// Runs from 1 to NoOfVuFaults inclusive, which is exactly NoOfVuFaults iterations.
			for (int i = 1; i <= NoOfVuFaults; i++)
			{
				VuFaultRecord item = new VuFaultRecord();
				item.Read(stream);
				// Records are appended to the existing list, so a second Read on the same object
				// adds to the earlier records rather than replacing them.
				VuFaultRecords.Add(item);
			}
		}
	}

	internal partial class SimilarEventsNumber
	{
		/// <summary>
		/// Single-byte counter, printed as a plain decimal number.
		/// </summary>
		public byte Value;

		public override string ToString()
		{
			return Value.ToString();
		}

		public void Read(Stream stream)
		{
			RecordStreamHelper.덷(stream, out Value);
		}
	}

	internal partial class VuEventRecord
	{
		/// <summary>
		/// Same layout as VuFaultRecord up to the card numbers, with SimilarEventsNumber added at
		/// the end; it reuses EventFaultType and EventFaultRecordPurpose, so events get the same
		/// code mapping as faults.
		/// </summary>
		[bbTreezNode("EventType")]
		public EventFaultType EventType = new EventFaultType();

		[bbTreezNode("EventRecordPurpose")]
		public EventFaultRecordPurpose EventRecordPurpose = new EventFaultRecordPurpose();

		[bbTreezNode("EventBeginTime")]
		public 뎬 EventBeginTime = new 뎬();

		[bbTreezNode("EventEndTime")]
		public 뎬 EventEndTime = new 뎬();

		[bbTreezNode("CardNumberDriverSlotBegin", false)]
		public 뎯 CardNumberDriverSlotBegin = new 뎯();

		[bbTreezNode("CardNumberCodriverSlotBegin", false)]
		public 뎯 CardNumberCodriverSlotBegin = new 뎯();

		[bbTreezNode("CardNumberDriverSlotEnd", false)]
		public 뎯 CardNumberDriverSlotEnd = new 뎯();

		[bbTreezNode("CardNumberCodriverSlotEnd", false)]
		public 뎯 CardNumberCodriverSlotEnd = new 뎯();

		[bbTreezNode("SimilarEventsNumber")]
		public SimilarEventsNumber SimilarEventsNumber = new SimilarEventsNumber();

		public override string ToString()
		{
			// Same shape as VuFaultRecord.ToString, but with the hb.돇델() prefix in place of
			// hb.돇돬().
			return hb.돇델() + EventBeginTime?.ToString() + hb.돈() + EventType?.ToString();
		}

		public void Read(Stream stream)
		{
			EventType.Read(stream);
			EventRecordPurpose.Read(stream);
			EventBeginTime.덷(stream, 4);
			EventEndTime.덷(stream, 4);
			CardNumberDriverSlotBegin.덷(stream);
			CardNumberCodriverSlotBegin.덷(stream);
			CardNumberDriverSlotEnd.덷(stream);
			CardNumberCodriverSlotEnd.덷(stream);
			// Read after the four card numbers; moving it earlier would make it consume bytes that
			// belong to a card number.
			SimilarEventsNumber.Read(stream);
		}
	}

	/// <summary>
	/// Mirrors VuFaultData: one count, then that many VuEventRecord objects appended to the list.
	/// </summary>
	internal class VuEventData
	{
		public byte NoOfVuEvents;

		[bbTreezNode("VuEventRecords", false)]
		public List<VuEventRecord> VuEventRecords = new List<VuEventRecord>();

		public void Read(Stream stream)
		{
			RecordStreamHelper.덷(stream, out NoOfVuEvents);
			for (int i = 1; i <= NoOfVuEvents; i++)
			{
				VuEventRecord item = new VuEventRecord();
				item.Read(stream);
				VuEventRecords.Add(item);
			}
		}
	}

	internal class OverspeedNumber
	{
		/// <summary>
		/// Single-byte count, read and printed like SimilarEventsNumber; VuOverSpeedingControlData
		/// reads it last.
		/// </summary>
		public byte Value;

		public override string ToString()
		{
			return Value.ToString();
		}

		public void Read(Stream stream)
		{
			RecordStreamHelper.덷(stream, out Value);
		}
	}
}
