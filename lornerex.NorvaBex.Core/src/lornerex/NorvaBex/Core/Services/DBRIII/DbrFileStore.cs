/*
 * Stores records as indented JSON on disk, one directory per record holding a single _data.json
 * file, nested under rootPath as companies, then each company's vehicles and cards, then each
 * vehicle's or card's data entries. The internal methods build a folder path from rootPath, the
 * given IDs and segments returned by calls on d.hb, then hand off to the private generic helpers
 * that write, read, scan or delete those directories. Every internal method holds the lock on
 * syncRoot for its whole run; the private helpers take no lock of their own. Add methods give the
 * record a new GUID ID before saving, while Update methods reuse the record's current ID, so the
 * existing _data.json is overwritten.
 */
using lornerex.NorvaBex.Core.Services.DBRIII.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace lornerex.NorvaBex.Core.Services.DBRIII
{
    internal class DbrFileStore
    {
        private string rootPath;
        /// <summary>
        /// Serializes calls on this instance only; a second DbrFileStore built on the same rootPath
        /// has its own lock object.
        /// </summary>
        private object syncRoot = new();

        public DbrFileStore(string rootPath)
        {
            this.rootPath = rootPath;
        }

        /// <summary>
        /// When id is null, the directory name comes from d.hb.돏() instead. The directory is
        /// created on first save, and later saves with the same id overwrite _data.json in place.
        /// </summary>
        private void Save(string folder, string? id, object item)
        {
            string path = Path.Combine(folder, id ?? d.hb.돏());
            string path2 = Path.Combine(path, "_data.json");

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            string value = JsonSerializer.Serialize(item, new JsonSerializerOptions
            {
                WriteIndented = true
            });
            File.WriteAllText(path2, value);
        }

        /// <summary>
        /// Throws if the directory or _data.json is missing, or if the JSON does not parse as T. A
        /// file holding the JSON literal null deserializes to null rather than throwing.
        /// </summary>
        private T? Load<T>(string folder, string id)
        {
            string path = Path.Combine(Path.Combine(folder, id ?? d.hb.돏()), "_data.json");
            string text = File.ReadAllText(path);
            return JsonSerializer.Deserialize<T>(text);
        }

        /// <summary>
        /// Returns an empty list, not an exception, when the folder does not exist yet, for example
        /// a company that has no vehicles saved.
        /// </summary>
        private List<T> LoadAll<T>(string folder)
        {
            List<T> list = new List<T>();
            if (!Directory.Exists(folder))
            {
                return list;
            }

            // These entries are directory paths that already include the folder, not bare IDs.
            // Only the final folder name is passed on as the ID.
            string[] directories = Directory.GetDirectories(folder);
            foreach (string text in directories)
            {
                // Any failure while reading a record is swallowed, so an unreadable or malformed
                // entry is left out of the result without notice.
                try
                {
                    list.Add(this.Load<T>(folder, Path.GetFileName(text))!);
                }
                catch
                {
                }
            }

            return list;
        }

        /// <summary>
        /// The recursive delete also removes everything nested below, so deleting a company removes
        /// its vehicles, cards and all their data entries. Directory.Delete throws if the directory
        /// does not exist.
        /// </summary>
        private void Delete(string folder, string id)
        {
            string path = Path.Combine(folder, id ?? d.hb.돏());
            Directory.Delete(path, recursive: true);
        }

        /// <summary>
        /// Returns the first record in Directory.GetDirectories order that matches, which is not a
        /// defined order. Returns default(T) when the folder is missing or nothing matches; for a
        /// class T that is null.
        /// </summary>
        private T? FindFirst<T>(string folder, Func<T, bool> predicate)
        {
            if (!Directory.Exists(folder))
            {
                return default(T);
            }

            string[] directories = Directory.GetDirectories(folder);
            foreach (string text in directories)
            {
                try
                {
                    // A predicate that throws is caught here like a failed read, and the scan
                    // moves on to the next directory.
                    T? result = this.Load<T>(folder, Path.GetFileName(text));
                    if (predicate(result!))
                    {
                        return result;
                    }
                }
                catch
                {
                }
            }

            return default(T);
        }

        /// <summary>
        /// Reads and deserializes every record in the folder before filtering, so the cost grows
        /// with the number of stored entries.
        /// </summary>
        private List<T> FindAll<T>(string folder, Func<T, bool> predicate)
        {
            List<T> list = new List<T>();
            if (!Directory.Exists(folder))
            {
                return list;
            }

            string[] directories = Directory.GetDirectories(folder);
            foreach (string text in directories)
            {
                try
                {
                    T? val = this.Load<T>(folder, Path.GetFileName(text));
                    if (predicate(val!))
                    {
                        list.Add(val!);
                    }
                }
                catch
                {
                }
            }

            return list;
        }

        internal List<bbDBRIII_FIRMA> GetCompanies()
        {
            lock (syncRoot)
            {
                string folder = Path.Combine(rootPath, d.hb.돀돐());
                return this.LoadAll<bbDBRIII_FIRMA>(folder);
            }
        }

        internal void AddCompany(bbDBRIII_FIRMA company)
        {
            lock (syncRoot)
            {
                // Overwrites any ID already set on the caller's object; the same object now
                // carries the ID it was saved under.
                company.ID = Guid.NewGuid().ToString();
                string folder = Path.Combine(rootPath, d.hb.돀돐());
                this.Save(folder, company.ID, company);
            }
        }

        internal void UpdateCompany(bbDBRIII_FIRMA company)
        {
            lock (syncRoot)
            {
                string folder = Path.Combine(rootPath, d.hb.돀돐());
                // If company.ID is null, Save falls back to the d.hb.돏() directory name instead of
                // an existing company folder.
                this.Save(folder, company.ID, company);
            }
        }

        internal void DeleteCompany(string companyId)
        {
            lock (syncRoot)
            {
                string folder = Path.Combine(rootPath, d.hb.돀돐());
                this.Delete(folder, companyId);
            }
        }

        internal List<bbDBRIII_VOZIDLO> GetVehicles(string companyId)
        {
            lock (syncRoot)
            {
                string folder = Path.Combine(rootPath, d.hb.돀돐(), companyId, d.hb.돀덻());
                return this.LoadAll<bbDBRIII_VOZIDLO>(folder);
            }
        }

        internal List<bbDBRIII_KARTA> GetCards(string companyId)
        {
            lock (syncRoot)
            {
                string folder = Path.Combine(rootPath, d.hb.돀돐(), companyId, d.hb.돀돫());
                return this.LoadAll<bbDBRIII_KARTA>(folder);
            }
        }

        internal void AddCard(string companyId, bbDBRIII_KARTA card)
        {
            lock (syncRoot)
            {
                card.ID = Guid.NewGuid().ToString();
                string folder = Path.Combine(rootPath, d.hb.돀돐(), companyId, d.hb.돀돫());
                this.Save(folder, card.ID, card);
            }
        }

        internal void UpdateCard(string companyId, bbDBRIII_KARTA card)
        {
            lock (syncRoot)
            {
                string folder = Path.Combine(rootPath, d.hb.돀돐(), companyId, d.hb.돀돫());
                this.Save(folder, card.ID, card);
            }
        }

        internal void DeleteCard(string companyId, string cardId)
        {
            lock (syncRoot)
            {
                string folder = Path.Combine(rootPath, d.hb.돀돐(), companyId, d.hb.돀돫());
                this.Delete(folder, cardId);
            }
        }

        internal void AddCardData(string companyId, string cardId, bbDBRIII_KARTA_DATA data)
        {
            lock (syncRoot)
            {
                data.ID = Guid.NewGuid().ToString();
                string folder = Path.Combine(rootPath, d.hb.돀돐(), companyId, d.hb.돀돫(), cardId, d.hb.돀돟());
                this.Save(folder, data.ID, data);
            }
        }

        internal List<bbDBRIII_KARTA_DATA> GetCardDataSince(string companyId, string cardId, DateTime since)
        {
            lock (syncRoot)
            {
                string folder = Path.Combine(rootPath, d.hb.돀돐(), companyId, d.hb.돀돫(), cardId, d.hb.돀돟());
                // The comparison is inclusive: an entry whose DAT_DOWNLOAD equals since is
                // returned.
                return this.FindAll<bbDBRIII_KARTA_DATA>(folder, (bbDBRIII_KARTA_DATA item) => item.DAT_DOWNLOAD >= since);
            }
        }

        internal void AddVehicle(string companyId, bbDBRIII_VOZIDLO vehicle)
        {
            lock (syncRoot)
            {
                vehicle.ID = Guid.NewGuid().ToString();
                string folder = Path.Combine(rootPath, d.hb.돀돐(), companyId, d.hb.돀덻());
                this.Save(folder, vehicle.ID, vehicle);
            }
        }

        internal void UpdateVehicle(string companyId, bbDBRIII_VOZIDLO vehicle)
        {
            lock (syncRoot)
            {
                string folder = Path.Combine(rootPath, d.hb.돀돐(), companyId, d.hb.돀덻());
                this.Save(folder, vehicle.ID, vehicle);
            }
        }

        internal void AddVehicleData(string companyId, string vehicleId, bbDBRIII_VOZIDLO_DATA data)
        {
            lock (syncRoot)
            {
                // A fresh GUID is used on every call, so adding data for a PERIOD that already has
                // an entry creates a second directory rather than replacing the first.
                data.ID = Guid.NewGuid().ToString();
                string folder = Path.Combine(rootPath, d.hb.돀돐(), companyId, d.hb.돀덻(), vehicleId, d.hb.돀돟());
                this.Save(folder, data.ID, data);
            }
        }

        internal void UpdateVehicleData(string companyId, string vehicleId, bbDBRIII_VOZIDLO_DATA data)
        {
            lock (syncRoot)
            {
                string folder = Path.Combine(rootPath, d.hb.돀돐(), companyId, d.hb.돀덻(), vehicleId, d.hb.돀돟());
                // data.ID must be the ID from an earlier AddVehicleData call to overwrite that
                // entry; a new ID creates a separate directory.
                this.Save(folder, data.ID, data);
            }
        }

        internal bbDBRIII_VOZIDLO_DATA? GetVehicleDataByPeriod(string companyId, string vehicleId, int period)
        {
            lock (syncRoot)
            {
                string folder = Path.Combine(rootPath, d.hb.돀돐(), companyId, d.hb.돀덻(), vehicleId, d.hb.돀돟());
                // If several entries share the same PERIOD, whichever directory is enumerated
                // first is returned.
                return this.FindFirst<bbDBRIII_VOZIDLO_DATA>(folder, (bbDBRIII_VOZIDLO_DATA item) => item.PERIOD == period);
            }
        }

        internal List<bbDBRIII_VOZIDLO_DATA> GetVehicleDataSince(string companyId, string vehicleId, DateTime since)
        {
            lock (syncRoot)
            {
                string folder = Path.Combine(rootPath, d.hb.돀돐(), companyId, d.hb.돀덻(), vehicleId, d.hb.돀돟());
                // Same inclusive DAT_DOWNLOAD filter as GetCardDataSince, applied to the vehicle's
                // data folder.
                return this.FindAll<bbDBRIII_VOZIDLO_DATA>(folder, (bbDBRIII_VOZIDLO_DATA item) => item.DAT_DOWNLOAD >= since);
            }
        }

        internal void DeleteVehicle(string companyId, string vehicleId)
        {
            lock (syncRoot)
            {
                string folder = Path.Combine(rootPath, d.hb.돀돐(), companyId, d.hb.돀덻());
                // Removes the vehicle's directory together with all of its data entries below it.
                this.Delete(folder, vehicleId);
            }
        }
    }
}
