/*
 * Holds the server's company and vehicle configuration in memory and moves it to and from XML text
 * or files. The config owns a list of Firma objects, and each Firma owns its Vozidlo list. Each
 * child keeps a back-reference to its parent so setters can check uniqueness across the whole
 * config. Setters and Add methods reject duplicate company names, user names and vehicle indexes
 * and re-sort the lists. Loading from XML writes fields directly and skips those checks.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Text;
using lornerex.App.Text;
using System.Xml;

namespace lornerex.DBR01.Server.API
{
    public class bbDBRServer_Config
    {
        private readonly List<Firma> firmy = new List<Firma>();

        /// <summary>
        /// Searches companies in their sorted order and returns the first vehicle with the index,
        /// or null. The cost grows with the total number of vehicles.
        /// </summary>
        public Vozidlo FindVozidlo(int index)
        {
            foreach (Firma firma in Firmy) { var v = firma.FindVozidlo(index); if (v != null) return v; }
            return null;
        }

        /// <summary>
        /// Case-insensitive match. A null user throws on ToLowerInvariant; a company whose User
        /// is null is skipped.
        /// </summary>
        public Firma FindFirmaByUser(string user)
        {
            foreach (Firma firma in Firmy) if (firma.User != null && firma.User.ToLowerInvariant() == user.ToLowerInvariant()) return firma;
            return null;
        }

        public Firma FindFirmaByVozidlo(int index)
        {
            foreach (Firma firma in Firmy) if (firma.FindVozidlo(index) != null) return firma;
            return null;
        }

        [Browsable(false)]
        public List<Firma> Firmy => firmy;

        public Firma FindFirma(string name) { foreach (Firma f in Firmy) if (f.Name == name) return f; return null; }

        /// <summary>
        /// Trims the name and rejects it if it is blank or exactly matches an existing name
        /// (case-sensitive). It then adds the company and re-sorts, so the new company sits in
        /// Firmy by name rather than by insertion order.
        /// </summary>
        public Firma AddFirma(string name)
        {
            if (name == null || name.Trim() == "") throw new System.Exception("Firma nesmí být prázdná.");
            name = name.Trim();
            if (FindFirma(name) != null) throw new System.Exception("Firma s tímto názvem již existuje.");
            var f = new Firma(this) { Name = name };
            Firmy.Add(f);
            Firmy.Sort();
            return f;
        }

        /// <summary>
        /// Scans from startindex up to 99999, then wraps to 0..startindex-1. For example, with 500
        /// and 501 taken and startindex 500, it returns 502. If no index is free, it throws, or
        /// returns -1 when exception is false.
        /// </summary>
        public int FindFreeVehicleIndex(int startindex = 0, bool exception = true)
        {
            for (int index = startindex; index < 100000; index++) if (FindVozidlo(index) == null) return index;
            for (int index = 0; index < startindex; index++) if (FindVozidlo(index) == null) return index;
            if (exception) throw new System.Exception("V kapacitě serveru není žádný volný index pro vozidlo.");
            return -1;
        }

        /// <summary>
        /// A null user writes every company. Otherwise only companies whose User matches
        /// case-insensitively are written.
        /// </summary>
        public void SaveToXml(XmlNode node, string user = null)
        {
            XmlNode n0 = bbXml.CreateNode(node, "Firmy");
            foreach (Firma firma in Firmy)
            {
                if (user == null || firma.User != null && firma.User.ToLowerInvariant() == user.ToLowerInvariant())
                {
                    XmlNode n01 = bbXml.CreateNode(n0, "Firma");
                    firma.SaveToXml(n01);
                }
            }
        }

        public void LoadFromXml(XmlNode node)
        {
            // Existing companies are discarded first. Only Firma elements under a Firmy child are
            // read, and other elements are ignored.
            Firmy.Clear();
            foreach (XmlNode node01 in node.ChildNodes)
            {
                if (node01.Name == "Firmy")
                {
                    foreach (XmlNode node02 in node01.ChildNodes)
                    {
                        if (node02.Name == "Firma")
                        {
                            var firma = new Firma(this);
                            firma.LoadFromXml(node02);
                            Firmy.Add(firma);
                        }
                    }
                }
            }
            Firmy.Sort();
        }

        /// <summary>
        /// Builds a Config root with the Firmy section beneath it. The string overload of
        /// LoadFromXml reads the document element, so it accepts this output back.
        /// </summary>
        public string SaveToXml(string user = null) { var doc = new XmlDocument(); XmlNode n0 = bbXml.CreateNode(doc, "Config"); SaveToXml(n0, user); return bbXml.SaveToXml(doc, true, true); }
        public void LoadFromXml(string xml) { var doc = new XmlDocument(); doc.LoadXml(xml); LoadFromXml(doc.DocumentElement); }
        public void SaveToXmlFile(string filename) { string xml = SaveToXml(null); File.WriteAllText(filename, xml, Encoding.UTF8); }
        public void LoadFromXmlFile(string filename) { string xml = File.ReadAllText(filename, Encoding.UTF8); LoadFromXml(xml); }

        public class Vozidlo : System.IComparable<Vozidlo>
        {
            [Browsable(false)]
            public Firma Firma { get; }

            int index;
            public int Index
            {
                get => index;
                // Throws if any vehicle in the config, this one included, already has the new
                // index. Otherwise it re-sorts the owning company's list so it stays ordered by
                // Index.
                set { if (Firma.Config.FindVozidlo(value) != null) throw new System.Exception("Vozidlo již existuje."); index = value; Firma.Vozidla.Sort(); }
            }

            [Browsable(false)]
            public string IndexStr => Index.ToString().PadLeft(6, '0');

            bool enabled = true;
            public bool Enabled { get => enabled; set => enabled = value; }

            public int CompareTo(Vozidlo other) { return Index.CompareTo(other.Index); }

            public Vozidlo(Firma parent, int index) { Firma = parent; this.index = index; }

            public void SaveToXml(XmlNode node)
            {
                bbXml.SetA(node, "Index", Index);
                bbXml.SetABool(node, "Enabled", Enabled);
            }

            public void LoadFromXml(XmlNode node)
            {
                // Assigns the field instead of Index, so the loaded index is neither checked for
                // uniqueness nor followed by a sort. Enabled defaults to true when the attribute
                // is missing.
                index = bbXml.AInt(node, "Index");
                Enabled = bbXml.ABool(node, "Enabled", true);
            }
        }

        public class SkupinaVozidel
        {
            readonly List<Vozidlo> vozidla = new List<Vozidlo>();
            [Browsable(false)]
            public List<Vozidlo> Vozidla => vozidla;

            public Firma Firma { get; }

            public SkupinaVozidel(Firma parent) { Firma = parent; }

            public string Name
            {
                get
                {
                    var sb = new StringBuilder();
                    // Every index is followed by ", ", the last one included, giving for example
                    // "000001, 000002, ".
                    foreach (Vozidlo v in Vozidla) { sb.Append(v.IndexStr); sb.Append(", "); }
                    return sb.ToString();
                }
            }

            /// <summary>
            /// Returns the first and last entries of the group's list, which are the lowest and
            /// highest indexes when the group was filled from sorted Vozidla. An empty group gives
            /// -1.
            /// </summary>
            public int StartIndex { get { if (Vozidla.Count > 0) return Vozidla[0].Index; else return -1; } }
            public int EndIndex { get { if (Vozidla.Count > 0) return Vozidla[Vozidla.Count - 1].Index; else return -1; } }
        }

        public class Firma : System.IComparable<Firma>
        {
            readonly List<Vozidlo> vozidla = new List<Vozidlo>();

            [Browsable(false)]
            public bbDBRServer_Config Config { get; }

            string name = "?";
            /// <summary>
            /// Name rejects blank values and any name already used by a company, this one included,
            /// then re-sorts Firmy. Unlike AddFirma, it does not trim.
            /// </summary>
            [Category("Name")]
            public string Name { get => name; set { if (value == null || value.Trim() == "") throw new System.Exception("Špatný název."); if (Config.FindFirma(value) != null) throw new System.Exception("Firma s tímto názvem již existuje."); name = value; Config.Firmy.Sort(); } }

            string user = "";
            /// <summary>
            /// User rejects blank values and any user name already in use (case-insensitive),
            /// including this company's own. Password has no checks.
            /// </summary>
            [Category("Customer account")]
            public string User { get => user; set { if (value == null || value.Trim() == "") throw new System.Exception("Špatný název."); if (Config.FindFirmaByUser(value) != null) throw new System.Exception("Firma s tímto user name již existuje."); user = value; } }

            string password;
            [Category("Customer account")]
            public string Password { get => password; set => password = value; }

            [Category("All vehicles")]
            string vehiclePin = "";
            public string VehiclePin { get => vehiclePin; set => vehiclePin = value; }

            [Category("All vehicles")]
            string ftpPassword = "";
            public string FTPPassword { get => ftpPassword; set => ftpPassword = value; }

            [Browsable(false)]
            public List<Vozidlo> Vozidla => vozidla;

            public Vozidlo FindVozidlo(int index) { foreach (Vozidlo v in Vozidla) if (v.Index == index) return v; return null; }

            /// <summary>
            /// Vehicle indexes are unique across all companies, so the error names the company that
            /// already holds the index. The new vehicle is inserted and the list re-sorted.
            /// </summary>
            public Vozidlo AddVozidlo(int index) { if (Config.FindVozidlo(index) != null) throw new System.Exception("Vozidlo s indexem " + index + " již existuje v " + Config.FindFirmaByVozidlo(index).Name); var v = new Vozidlo(this, index); Vozidla.Add(v); Vozidla.Sort(); return v; }

            /// <summary>
            /// Splits the sorted vehicles into consecutive groups of groupBy. A group joins the
            /// result when it receives its first vehicle, so no empty group appears. For example,
            /// 23 vehicles with groupBy 10 give groups of 10, 10 and 3. With no vehicles the result
            /// is an empty list. A groupBy of zero or less never equals the counter, so all
            /// vehicles land in one group.
            /// </summary>
            public List<SkupinaVozidel> GetGroups(int groupBy = 10) { var list = new List<SkupinaVozidel>(); int count = 0; var skupina = new SkupinaVozidel(this); foreach (Vozidlo v in Vozidla) { if (skupina.Vozidla.Count == 0) list.Add(skupina); skupina.Vozidla.Add(v); count++; if (count == groupBy) { count = 0; skupina = new SkupinaVozidel(this); } } return list; }

            public Firma(bbDBRServer_Config config) { Config = config; }

            public void SaveToXml(XmlNode node)
            {
                bbXml.SetA(node, "Name", Name);
                bbXml.SetA(node, "User", User);
                bbXml.SetA(node, "Password", Password);
                bbXml.SetA(node, "VehiclePin", VehiclePin);
                bbXml.SetA(node, "FTPPassword", FTPPassword);
                XmlNode n0 = bbXml.CreateNode(node, "Vozidla");
                foreach (Vozidlo v in Vozidla)
                {
                    XmlNode n01 = bbXml.CreateNode(n0, "Vozidlo");
                    v.SaveToXml(n01);
                }
            }

            public void LoadFromXml(XmlNode node)
            {
                // Setting the name and user fields directly bypasses the setters' blank and
                // uniqueness checks. Loaded values are therefore kept as they are, and User may be
                // null.
                name = bbXml.AStr(node, "Name");
                user = bbXml.AStr(node, "User", null);
                Password = bbXml.AStr(node, "Password", null);
                VehiclePin = bbXml.AStr(node, "VehiclePin", null);
                FTPPassword = bbXml.AStr(node, "FTPPassword", null);
                // Vehicles are appended to the existing list without clearing it. Each is created
                // with index 0, then given its loaded index, and the list is sorted once at the
                // end.
                foreach (XmlNode node01 in node.ChildNodes)
                {
                    if (node01.Name == "Vozidla")
                    {
                        foreach (XmlNode node02 in node01.ChildNodes)
                        {
                            if (node02.Name == "Vozidlo")
                            {
                                var v = new Vozidlo(this, 0);
                                v.LoadFromXml(node02);
                                Vozidla.Add(v);
                            }
                        }
                    }
                }
                Vozidla.Sort();
            }

            /// <summary>
            /// Orders companies by Name using string.CompareTo, which is culture-sensitive;
            /// Firmy.Sort relies on this ordering.
            /// </summary>
            public int CompareTo(Firma other) { return Name.CompareTo(other.Name); }
        }
    }
}
