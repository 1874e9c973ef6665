/*
 * Wraps one stored period record of a vehicle and exposes its fields under a private lock. Reset
 * and UpdateData change the record and then call DBUpdate, which adds the record to the file store
 * when it has no ID yet and updates it otherwise. Each of these writes a log line naming the
 * period. UpdateData drops the byte payload from memory after saving it. Instances sort by period,
 * newest first.
 */
using lornerex.App;
using lornerex.NorvaBex.Core.Services.DBRIII.Data;
using d;
using System.ComponentModel;

namespace lornerex.NorvaBex.Core.Services.DBRIII
{
	public class bbDBRIIIVozidloData_ths : IComparable<bbDBRIIIVozidloData_ths>
	{
		public bbAppProgress_ths LOG { get; }
		public bbDBRIIIVozidlo_ths Vozidlo { get; }
		internal DbrFileStore Db() => Vozidlo.DB;

		private readonly object LOCK = new object();
		private bbDBRIII_VOZIDLO_DATA dat;
		public bbDBRIIIVozidloData_ths(bbDBRIIIVozidlo_ths vozidlo, bbDBRIII_VOZIDLO_DATA dbVozidloData)
		{
			// The log is a child of the vehicle's log and is named after the period, so its
			// messages can be told apart.
			LOG = new bbAppProgress_ths(hb.돏덺(), vozidlo.LOG);
			LOG.Name = dbVozidloData.PERIOD.ToString();

			this.Vozidlo = vozidlo;
			dat = dbVozidloData;
		}

		/// <summary>
		/// Negates the period comparison so that higher periods sort first. For example, with
		/// periods 3 and 7, -(3.CompareTo(7)) = 1, which puts 7 ahead.
		/// </summary>
		public int CompareTo(bbDBRIIIVozidloData_ths? other) => -PERIOD.CompareTo(other.PERIOD);

		[Browsable(false)]
		public string ID_DBRIII_VOZIDLO_DATA { get { lock (LOCK) return dat.ID; } }
		public int PERIOD { get { lock (LOCK) return dat.PERIOD; } }
		public bool DOWNLOADED { get { lock (LOCK) return dat.DOWNLOADED; } }

		[Browsable(false)]
		public bool IGNORE { get { lock (LOCK) return dat.IGNORE; } set { lock (LOCK) dat.IGNORE = value; } }
		/// <summary>
		/// Returns a fixed text when the stored filename is null or equals the value that Reset
		/// writes.
		/// </summary>
		public string FILENAME { get { lock (LOCK) return ((dat.FILENAME == null) || (dat.FILENAME == hb.돏())) ? hb.돏뎂() : dat.FILENAME; } }

		public void DBUpdate(bool blobs)
		{
			lock (LOCK)
			{
				// A null ID marks a record that has not been stored yet, so it is added; otherwise
				// the existing entry is updated.
				if (dat.ID == null)
				{
					this.Db().AddVehicleData(Vozidlo.Firma.ID_DBRIII_FIRMA, Vozidlo.ID_DBRIII_VOZIDLO, dat);
				}
				else
				{
					this.Db().UpdateVehicleData(Vozidlo.Firma.ID_DBRIII_FIRMA, Vozidlo.ID_DBRIII_VOZIDLO, dat);
				}
			}

			LOG.WriteMessage(hb.돏돨() + PERIOD + hb.돏돂(), ConsoleColor.White);
		}

		public void Reset()
		{
			lock (LOCK)
			{
				dat.DATA = null;
				dat.DAT_DOWNLOAD = DateTime.MinValue;
				dat.FILENAME = hb.돏();
				dat.DOWNLOADED = false;
				dat.ERRORS = 0;

				DBUpdate(true);
			}

			LOG.WriteMessage(hb.돏덾() + PERIOD + hb.돏뎻(), ConsoleColor.White);
		}
		public void UpdateData(byte[] bindata, string filename)
		{
			lock (LOCK)
			{
				dat.DATA = bindata;
				dat.DAT_DOWNLOAD = DateTime.UtcNow;
				dat.FILENAME = filename;
				dat.DOWNLOADED = true;
				dat.ERRORS = 0;

				DBUpdate(true);

				// After saving, the payload reference is cleared so the downloaded bytes are not
				// kept in memory, while DOWNLOADED and FILENAME still record the download.
				dat.DATA = null;
			}

			LOG.WriteMessage(hb.돏덾() + PERIOD + hb.돏뎀() + filename, ConsoleColor.White);
		}
	}
}
