/*
 * Runs one company's background polling loop. Every ten seconds Work decides from the company card
 * reader whether the company is passive or active. In passive mode it loads the company's vehicles
 * and cards from the file store, then asks the two servers for company infos. Each poll syncs
 * vehicle connection state from the servers' reports, downloads the listed files and routes each
 * one, by its detected tachograph type, to a vehicle or to a card. It then saves the files under
 * the data folder, sends alive requests and folds the per-item data states into company-wide ones.
 * One lock object guards all mutable state (lists, flags, states and the company record), and the
 * public accessors take it on every read and write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using lornerex.App;
using lornerex.App.Tools;
using lornerex.App.Web;
using lornerex.DBR00.Server.API;
using lornerex.DBR01.Server.API;
using lornerex.NorvaBex.Core.Services.DBRIII.Data;
using lornerex.NorvaBex.Digitach;
using lornerex.NorvaBex.Tools;

namespace lornerex.NorvaBex.Core.Services.DBRIII
 {
 public class bbDBRIIIFirma_ths : bbBackgroundTask_ths
  {
   // TOOLS //   
   bbWebClient webclient;
   bbHttpSharedClient sharedclient;
   /// <summary>
   /// The commander shares the web client, the shared HTTP client and Progress, so all server calls
   /// for this company log through the same output.
   /// </summary>
   bbDBRIII_Commander commander;
   readonly bbDBRIII_ths dbr;
   readonly bbDBRIIIDownloader_ths downloader;
   bool initialized;
   bbDBRIIIDataState datastatevozidla;
   bbDBRIIIDataState datastatekarty;
   bbDBRIIISystemState systemstate;

   /// <summary>
   /// Guards the vehicle and card lists, the flags, the states and the dbFirma record. C# lock is
   /// reentrant, so methods that lock and then call other locking members, such as LoadVozidla
   /// reading ID_DBRIII_FIRMA, do not deadlock.
   /// </summary>
   readonly object locker = new object();

   /// <summary>
   /// Both start as UNK and are only changed through the internal setters below.
   /// </summary>
   bbDBRIIIServerState dbr00 = bbDBRIIIServerState.UNK;
   bbDBRIIIServerState dbr01 = bbDBRIIIServerState.UNK;

   #region UPDATE   

   [System.ComponentModel.Browsable(false)]
   internal bbDBRIII_ths f_ => this.dbr;

   /// <summary>
   /// The store is borrowed from the parent object held in dbr; this class keeps no store of its
   /// own.
   /// </summary>
   internal DbrFileStore DB => this.f_.DB;

   public bbDBRIIIDownloader_ths Downloader => this.downloader;

   public DB_DBRIII_VANInfos_ths UkazVAN { get; } = new DB_DBRIII_VANInfos_ths();

   /// <summary>
   /// Work overwrites this on every pass of its loop from the card reader check, so the initial
   /// passive value only holds until the first pass.
   /// </summary>
   bbDBRIIICompanyMode mode = bbDBRIIICompanyMode.passive;

   bbDBRIII_FIRMA dbFirma;

   public bbDBRIIIFirma_ths(bbDBRIII_ths dbr, bbDBRIII_FIRMA dbFirma)
    : base(d.hb.돀도(), dbr.Progress)
    {
    this.webclient = new bbWebClient(d.hb.돏뎼());
    this.sharedclient = new bbHttpSharedClient(d.hb.돏동());
    this.commander = new bbDBRIII_Commander(this.webclient, this.sharedclient, this.Progress);

    this.dbr = dbr;
    this.dbFirma = dbFirma;
    this.Initialized = false;

    // The downloader is started here, before Work has run Initialize. Its first calls see
    // Initialized false and empty vehicle and card lists.
    this.downloader = new bbDBRIIIDownloader_ths(this);
    this.Downloader.Run();
    }

   void Initialize()
    {
    lock (this.locker)
     {
     // The flag makes repeated calls harmless. Vehicles load before cards, and the flag is set
     // only after both loads return, so a load that throws leaves the company uninitialized and
     // Work retries it on the next pass.
     if (this.initialized) return;
     this.LoadVozidla();
     this.LoadKarty();
     this.initialized=true;
     this.Progress.WriteAction(d.hb.돀덺(), null, d.hb.돏(), ConsoleColor.DarkGreen);
     }
    }

   void Uninitialize()
    {
    lock (this.locker)
     {
     // Clearing both lists means an active-mode company holds no vehicles or cards in memory. A
     // later switch back to passive reloads them from the store.
     if (!this.initialized) return;
     this.vozidla.Clear();
     this.karty.Clear();
     this.initialized=false;
     this.Progress.WriteAction(d.hb.돀덺(), null, d.hb.돏(), ConsoleColor.DarkGreen);
     }
    }

   public bool Initialized
    {
    get
     {
     lock (this.locker) return this.initialized;
     }
    private set
     {
     lock (this.locker) this.initialized=value;
     }
    }

   public bbDBRIIIServerState DBR00
    {
    get
     {
     lock (this.locker) return this.dbr00;
     }
    internal set
     {
     lock (this.locker) this.dbr00=value;
     }
    }

   public bbDBRIIIServerState DBR01
    {
    get
     {
     lock (this.locker) return this.dbr01;
     }
    internal set
     {
     lock (this.locker) this.dbr01=value;
     }
    }

   /// <summary>
   /// These setters change only the in-memory company record. Nothing reaches the store until
   /// DBUpdate is called.
   /// </summary>
   [System.ComponentModel.Category("Company")]
   public string Name
    {
    get
     {
     lock (this.locker) return this.dbFirma.NAME;
     }
    set
     {
     lock (this.locker) this.dbFirma.NAME=value;
     }
    }

   [System.ComponentModel.Category("Server")]
   public string ServerUser
    {
    get
     {
     lock (this.locker) return this.dbFirma.SERVER_USER;
     }
    set
     {
     lock (this.locker) this.dbFirma.SERVER_USER=value;
     }
    }

   [System.ComponentModel.Category("Server")]
   public string ServerPassword
    {
    get
     {
     lock (this.locker) return this.dbFirma.SERVER_PASSWORD;
     }
    set
     {
     lock (this.locker) this.dbFirma.SERVER_PASSWORD=value;
     }
    }

   [System.ComponentModel.Category("Downloading")]
   public bool Enabled
    {
    get
     {
     lock (this.locker) return this.dbFirma.ENABLED;
     }
    set
     {
     lock (this.locker) this.dbFirma.ENABLED=value;
     }
    }

   [System.ComponentModel.Category("Downloading")]
   public string CompanyCardNumber
    {
    get
     {
     lock (this.locker) return this.dbFirma.COMPANY_CARD_NUMBER;
     }
    set
     {
     lock (this.locker) this.dbFirma.COMPANY_CARD_NUMBER=value;
     }
    }

   [System.ComponentModel.Category("Downloading")]
   public string VehiclePIN
    {
    get
     {
     lock (this.locker) return this.dbFirma.VEHICLE_PIN;
     }
    set
     {
     lock (this.locker) this.dbFirma.VEHICLE_PIN=value;
     }
    }

   public bbDBRIIIDataState DataStateVozidla
    {
    get
     {
     lock (this.locker) return this.datastatevozidla;
     }
    }

   public bbDBRIIIDataState DataStateKarty
    {
    get
     {
     lock (this.locker) return this.datastatekarty;
     }
    }

   /// <summary>
   /// Takes the smaller of the two cached states by enum order, starting from ok, so the result
   /// never exceeds ok. For example, if the vehicle state equals ok and the card state is lower,
   /// the card state is returned.
   /// </summary>
   public bbDBRIIIDataState DataState
    {
    get
     {
     lock (this.locker)
      {
      bbDBRIIIDataState state = bbDBRIIIDataState.ok;

      if (state>this.datastatevozidla) state=this.datastatevozidla;
      if (state>this.datastatekarty) state=this.datastatekarty;

      return state;
      }
     }
    }

   public bbDBRIIISystemState SystemState
    {
    get
     {
     lock (this.locker) return this.systemstate;
     }
    private set
     {
     lock (this.locker) this.systemstate=value;
     }
    }

   public bbDBRIIICompanyMode Mode
    {
    get
     {
     lock (this.locker) return this.mode;
     }
    private set
     {
     lock (this.locker) this.mode=value;
     }
    }

   /// <summary>
   /// Null means the company record has not yet been stored. LoadVozidla and LoadKarty do nothing
   /// in that case.
   /// </summary>
   [System.ComponentModel.Browsable(false)]
   public string ID_DBRIII_FIRMA
    {
    get
     {
     lock (this.locker) return this.dbFirma.ID;
     }
    }

   #region DB   

   public void DBUpdate()
    {
    lock (this.locker)
     {
     // A null ID is treated as a new company and added; any other ID updates the existing record.
     // The write runs under the lock so property setters cannot change the record halfway through.
     if (this.dbFirma.ID==null)
      {
      this.DB.AddCompany(this.dbFirma);
      }
     else
      {
      this.DB.UpdateCompany(this.dbFirma);
      }
     }
    Progress.WriteMessage(d.hb.돀뎪(), ConsoleColor.White);
    }

   #endregion   

   #endregion   

   #region VOZIDLA   

   List<bbDBRIIIVozidlo_ths> vozidla = new List<bbDBRIIIVozidlo_ths>();

   /// <summary>
   /// Returns a copy, so callers can iterate it without holding the lock while other threads add or
   /// remove vehicles.
   /// </summary>
   public bbDBRIIIVozidlo_ths[] VozidlaGet()
    {
    lock (this.locker)
     {
     return this.vozidla.ToArray();
     }
    }

   public bbDBRIIIVozidlo_ths FindOrCreateVehicle(int index, bool create = true)
    {
    // Only indexes 0 to 99999 are accepted; anything outside that range throws before the lock is
    // taken.
    if (index<0) throw new Exception(d.hb.돀뎂()+index.ToString());
    if (index>=100000) throw new Exception(d.hb.돀뎂()+index.ToString());

    lock (this.locker)
     {
     // Linear search by Index returns the first match, so the list is expected to hold at most one
     // vehicle per index.
     foreach (var item in vozidla)
      {
      if (item.Index==index) return item;
      }

     if (!create) return null;

     // A new vehicle is persisted first and then inserted, and the list is re-sorted so that
     // callers iterating it see the same order LoadVozidla produces.
     var dbVozidlo = new bbDBRIII_VOZIDLO();
     dbVozidlo.DBR_INDEX=index;
     dbVozidlo.DBR_RZ=d.hb.돉();
     dbVozidlo.DBR_VIN=d.hb.돉();
     var voz = new bbDBRIIIVozidlo_ths(this, dbVozidlo);
     voz.DBUpdate();

     this.vozidla.Add(voz);
     this.vozidla.Sort();

     return voz;
     }
    }

   public void DeleteVozidlo(bbDBRIIIVozidlo_ths vozidlo)
    {
    lock (this.locker)
     {
     // Deletion is refused unless the vehicle is in the OK1 connection state and belongs to this
     // company's list. The vehicle is removed from memory before the store call, so if the store
     // delete throws, the vehicle is gone from the list but may still exist in the store.
     if (vozidlo.ConnectionState!=bbDBRIIIVozidloConnectionState.OK1) throw new Exception(d.hb.돀돨());
     if (this.vozidla.IndexOf(vozidlo)==-1) throw new Exception(d.hb.돀돂());

     this.vozidla.Remove(vozidlo);

     this.DB.DeleteVehicle(vozidlo.Firma.ID_DBRIII_FIRMA,vozidlo.ID_DBRIII_VOZIDLO);

     Progress.WriteMessage(d.hb.돀덾()+vozidlo.Index.ToString(), ConsoleColor.White);
     Progress.WriteAction(d.hb.돀덺(), null, d.hb.돏(), ConsoleColor.DarkGreen);
     }
    }

   bbDBRIIIVozidlo_ths FindNearestRequest(bool onlymanuals, bool onlycards)
    {
    lock (this.locker)
     {
     // A vehicle is a candidate only if it is enabled, in the pracuje download state,
     // download-ready and holding a non-empty request, and either its NextDownload time has passed
     // or its request is manual. Among candidates, the one with the fewest seconds to its next
     // response wins. Because the comparison is strict, a tie keeps the earlier vehicle in sorted
     // order.
     bbDBRIIIVozidlo_ths found = null;
     int foundsec = int.MaxValue;

     // zjistit, kterej request je nejblíž, a tu provést
     foreach (var item in this.vozidla)
      {
      if (item.Enabled==false) continue;
      if (item.DownloadState.State!=bbDBRIIIDownloadStates.pracuje) continue;

      bool isdelayok = item.DownloadState.NextDownload<=DateTime.UtcNow;
      bool ismanualdelayok = item.Request.IsManualRequest; // ručně zadaný se nečeká

      if (isdelayok==false && ismanualdelayok==false) continue; 
      if (item.IsDownloadReady==false) continue;
      if (item.Request.IsEmpty) continue;

      if (onlycards && item.Request.IsCardRequest==false) continue; // a pokud jsou VYLOŽENĚ!! právě jen pouze karty

      if (onlymanuals && item.Request.IsManualRequest==false) continue; // a pokud jsou VYLOŽENĚ!! právě jen pouze ruční vyžádání

      int items = item.GetSecondsToNextResponse();
      if (found==null)
       {
       found=item;
       foundsec=items;
       }
      else
       {
       if (items<foundsec)
        {
        found=item;
        foundsec=items;
        }
       }
      }

     // to je to, první findne jenom ty manuální požadavky, aby je provedl.
     // druhý findne jenom ty automatické, které pokud jsou taky v ready stavu, a tak poslal
     // třetí pošle nejbližší požadavek...
     // ten první je jen aby se neprovedl automatický požadavek dřiv, než jeden ručně zadanej

     if (found==null) return null;

     return found;
     }
    }

   /// <summary>
   /// The passes run in priority order. Manual requests are taken first, then card requests, then
   /// any request. A manual request anywhere in the list is therefore served before a nearer
   /// automatic one.
   /// </summary>
   public bbDBRIIIVozidlo_ths? FindNearestRequest()
    {
    var found = this.FindNearestRequest(true, false);
    if (found is not null) return found;

    found = this.FindNearestRequest(false, true);
    if (found is not null) return found;

    return this.FindNearestRequest(false, false);
    }

   #region LOAD   

   void LoadVozidla()
    {
    // If the company has no ID there is nothing to load, and the existing list is left untouched.
    if (this.ID_DBRIII_FIRMA==null) return;

    lock (this.locker)
     {
     // The list is rebuilt from the store, replacing any in-memory vehicles, and sorted once after
     // all vehicles are added.
     this.vozidla.Clear();

     foreach (var item in this.DB.GetVehicles(this.ID_DBRIII_FIRMA!))
      {
      var voz = new bbDBRIIIVozidlo_ths(this, item);
      this.vozidla.Add(voz);
      }

     this.vozidla.Sort();
     }
    }

   #endregion   

   #region PROCESS FILE   

   #region DATA   

   async Task ProcessFile(int index, string filename)
    {
    // Any failure is logged with the vehicle index and file name and then swallowed. That covers
    // the download, the routing and an exception thrown by ProcessCard, so one bad file does not
    // stop the others in ProcessInfos.
    try
     {
     var bytes = await this.commander.GetFile(this.ServerUser, this.ServerPassword, index, filename);

     this.ProcessFile(index, filename, bytes);
     }
    catch (Exception e)
     {
     Progress.WriteError(d.hb.돒돎()+index.ToString()+d.hb.돇덱()+filename+d.hb.돒돛()+e.MessageOrInnerMessage(), d.hb.돏(), ConsoleColor.Red);
     }
    }

   #endregion   

   /// <summary>
   /// Refreshes each vehicle's data map, so that vehicle data states reflect the latest connection
   /// info before files are processed.
   /// </summary>
   void CheckDataStates()
    {
    lock (this.locker)
     {
     foreach (var item in this.vozidla)
      {
      item.UpdateDataMap();
      }
     }
    }

   void UpdateDataStates()
    {
    lock (this.locker)
     {
     // Computes the minimum state separately for vehicles and for cards, skipping items marked
     // IGNORE. An empty list, or one where every item is ignored, yields ok.
     bbDBRIIIDataState state = bbDBRIIIDataState.ok;

     foreach (var v in this.vozidla)
      {
      if (v.IGNORE) continue;

      if (state>v.DataState) state=v.DataState;
      }

     this.datastatevozidla=state;

     state = bbDBRIIIDataState.ok;

     foreach (var k in this.karty)
      {
      if (k.IGNORE) continue;

      if (state>k.DataState) state=k.DataState;
      }

     this.datastatekarty=state;

     // The system state is copied from the downloader here rather than computed by this class.
     this.systemstate=this.Downloader.SystemState;
     }
    }


   void ProcessFile(int index, string filename, byte[] bytes)
    {
    // With create set to false, a file for an index that UpdateConnectionInfo has not registered
    // is logged and dropped. It is never saved to disk.
    var vozidlo = this.FindOrCreateVehicle(index, false);

    if (vozidlo is null)
     {
     Progress.WriteError(d.hb.돀덽()+index.ToString()+d.hb.돀뎏()+filename, d.hb.돏(), ConsoleColor.Red);
     return;
     }

    // Only vehicle and card files are stored, and each is stored after it has been loaded. Any
    // other detected type is only logged.
    var tachotype = dtTachoFile.DetectFileType(bytes);

    if (tachotype==dtTachoFileType.Vehicle)
     {
     vozidlo.LoadData(bytes, filename);
     this.SaveFile(filename, bytes);

    return;
     }
    else if (tachotype==dtTachoFileType.Card)
     {
     // If ProcessCard throws, the vehicle's error count is not reset and the file is not saved,
     // because the exception goes straight to the catch in the async overload.
     this.ProcessCard(bytes, filename);

     // The error count is reset and written back only when it is non-zero, which avoids a store
     // write for every card file.
     if (vozidlo.ERRORS>0)
      {
      vozidlo.ERRORS=0;
      vozidlo.DBUpdate();
      }

     this.SaveFile(filename, bytes);

     return;
     }


    Progress.WriteError(d.hb.돀돠()+filename, d.hb.돏(), ConsoleColor.Red);
    }
   #endregion   

   #region SAVE FILE   

   void SaveFile(string filename, byte[] bytes)
    {
    try
     {
     if (dbr.TachoDataPath==null)
      {
      this.Progress.WriteMessage(d.hb.돀덭(), ConsoleColor.White);
      }

     if (!Directory.Exists(dbr.TachoDataPath))
      {
      Directory.CreateDirectory(dbr.TachoDataPath!);
      this.Progress.WriteMessage(d.hb.돀뎍()+dbr.TachoDataPath+d.hb.돀뎗(), ConsoleColor.White);
      }

     // The combined path is resolved and made relative to the data folder. A result of "..", one
     // starting with ".." plus a separator, or a rooted one means the name points outside the
     // folder. For example, a file name of "../x.bin" gives "..\x.bin" on Windows and is rejected
     // with an IOException, which the catch below logs.
     var fullpath = Path.Combine(dbr.TachoDataPath!, filename);

     var basepath = Path.GetFullPath(dbr.TachoDataPath!);
     var relative = Path.GetRelativePath(basepath, Path.GetFullPath(fullpath));

     if (relative==".." || relative.StartsWith(".."+Path.DirectorySeparatorChar) || Path.IsPathRooted(relative))
      {
      throw new IOException("File name is outside of the data folder: "+filename);
      }

     File.WriteAllBytes(fullpath, bytes);

     this.Progress.WriteMessage(d.hb.돀뎱()+fullpath, ConsoleColor.White);
     }
    catch (Exception e)
     {
     this.Progress.WriteError(d.hb.돀뎠()+e.Message, d.hb.돏(), ConsoleColor.Red);
     }
    }

   #endregion   

   /// <summary>
   /// Each vehicle recomputes its own download request. This runs after files are processed, so the
   /// requests see newly loaded data.
   /// </summary>
   void UpdateDownloadRequest()
    {
    lock (this.locker)
     {
     foreach (var item in vozidla)
      {
      item.UpdateDownloadRequest();
      }
     }
    }

   #region UPDATE CONNECTION INFO   
   // pravidelně je třeba obnovit info o spojení, kdypak zařízení dalo naposledy vědět a tak

   void UpdateConnectionInfo(bbDBRIII_CompanyInfos infos)
    {
    // Starts with every known vehicle index and removes each index that either server reports.
    // Whatever remains at the end belongs to vehicles neither server listed. For example, with
    // known vehicles 1, 2 and 3, Info00 reporting 1 and Info01 reporting 3 and 5, vehicle 5 is
    // created, vehicles 1, 3 and 5 are enabled, and vehicle 2 is disabled.
    var enabledindexes = new List<int>();

    lock (this.locker)
     {
     foreach (var item in this.vozidla)
      {
      enabledindexes.Add(item.Index);
      }
     }

    if (infos.Info00!=null)
     {
     // A PIN change reported by Info00 is stored immediately and persisted through DBUpdate.
     if (infos.Info00.PIN!=this.VehiclePIN)
      {
      this.VehiclePIN=infos.Info00.PIN;
      DBUpdate();
      Progress.WriteMessage(d.hb.돀뎐(), ConsoleColor.White);
      }

     foreach (var vehicle in infos.Info00.Vehicles)
      {
      // Passing true creates any reported vehicle the company does not yet have, so files for it
      // can be routed later in the same pass.
      var vozidloflex = this.FindOrCreateVehicle(vehicle.Index, true)!;
      vozidloflex.UpdateConnectionState(true, vehicle.Refresh, vehicle.LastActivity);
      vozidloflex.UpdateValue(vehicle.Value);
      vozidloflex.Enabled=true;
      enabledindexes.Remove(vehicle.Index);
      }
     }


    // second version of DBR01 server

    if (infos.Info01!=null)
     {
     if (infos.Info01.PIN!=this.VehiclePIN)
      {
      // The PIN from Info01 is taken only when Info00 is absent, so whenever both are present the
      // Info00 PIN wins.
      if (infos.Info00==null) // it has been updated by DBR_FLEXI..?
       {
       this.VehiclePIN=infos.Info01.PIN;
       DBUpdate();
       Progress.WriteMessage(d.hb.돀뎐(), ConsoleColor.White);
       }
      }

     foreach (var vehicle in infos.Info01.Vehicles)
      {
      var vozidloServer = this.FindOrCreateVehicle(vehicle.Index, true)!;
      vozidloServer.UpdateConnectionState(true, vehicle.Refresh, vehicle.LastActivity);
      vozidloServer.UpdateValue(vehicle.Value);
      vozidloServer.Enabled=true;
      enabledindexes.Remove(vehicle.Index);
      }
     }

    foreach (var item in enabledindexes)
     {
     var vozidlo = this.FindOrCreateVehicle(item, false);

     if (vozidlo is not null)
      {
      // Vehicles that no server listed are marked disconnected, with a refresh of 9999 and an
      // activity date of 1 January 2000, then given a fixed value and disabled.
      vozidlo.UpdateConnectionState(false, 9999, new DateTime(2000, 1, 1));
      vozidlo.UpdateValue(d.hb.돉());
      vozidlo.Enabled=false;
      }
     }
    }

   #endregion   

   // process the request
   async Task ProcessAlivePack(bbDBRIIIVozidlo_ths item)
    {
    // Only enabled, non-ignored vehicles in the pracuje download state are asked. Vehicles with
    // one particular value and a Refresh below 1000 are also skipped.
    if (item.Enabled==false) return;
    if (item.IGNORE) return;
    if (item.DownloadState.State!=bbDBRIIIDownloadStates.pracuje) return;

    string value = item.Value;

    if (value==d.hb.돏돕() && item.Refresh<1000) return;

    try
     {
     // Two specific values send an alive request with one argument. Values starting with any of
     // nine prefixes send it with a different argument. Any other value sends nothing.
     if (value==d.hb.돏돃())
      {
      this.Progress.WriteMessage(d.hb.돒뎜()+item.Index.ToString(d.hb.돏덽()), ConsoleColor.White);

      await this.commander.AskAlive3Packs(this.ServerUser, this.ServerPassword, item.Index, d.hb.돛뎵());
      }
     else if (value==d.hb.돏돡())
      {
      this.Progress.WriteMessage(d.hb.돒뎜()+item.Index.ToString(d.hb.돏덽()), ConsoleColor.White);

      await this.commander.AskAlive3Packs(this.ServerUser, this.ServerPassword, item.Index, d.hb.돛뎵());
      }
     else if (value.StartsWith(d.hb.돀돬()) || value.StartsWith(d.hb.돀뎳()) || value.StartsWith(d.hb.돀뎺()) || value.StartsWith(d.hb.돒뎡()) || value.StartsWith(d.hb.돒뎙()) || value.StartsWith(d.hb.돀돤()) || value.StartsWith(d.hb.돀뎫()) || value.StartsWith(d.hb.돀돌()) || value.StartsWith(d.hb.돀돣()))
      {
      await this.commander.AskAlive3Packs(this.ServerUser, this.ServerPassword, item.Index, d.hb.돀돛());
      }
     }
    catch (Exception e)
     {
     // Errors are logged per vehicle and swallowed, so ProcessAlivePacks continues with the next
     // vehicle.
     Progress.WriteError(d.hb.돒덳()+item.Index.ToString()+d.hb.돒뎛()+e.Message, d.hb.돏(), ConsoleColor.Red);
     }
    }

   #endregion   


   #region RUNWORK   

   protected override async Task Work()
    {
    // The mode is re-decided on every pass. An exception in a pass is logged and the loop still
    // waits 10 seconds before the next pass, until cancellation is requested.
    while (!Progress.CancelRequest)
     {
     try
      {
      ((bbAppLogBase_ths)this.Progress).Name=this.Name;

      // A null reader name for the company card number means passive mode; any name means active
      // mode.
      if (this.f_.Cards.GetCompanyCardReaderName(this.CompanyCardNumber)==null)
       {
       // not connected - or doesnt exists
       this.Mode=bbDBRIIICompanyMode.passive;
       }
      else
       {
       this.Mode=bbDBRIIICompanyMode.active;
       }

      if (this.Mode==bbDBRIIICompanyMode.passive)
       {
       if (!this.Initialized) this.Initialize();
       await this.Passive();
       }
      else
       {
       // Switching to active drops the in-memory vehicles and cards. Active itself does nothing,
       // so an active company makes no server calls.
       if (this.Initialized) this.Uninitialize();
       this.Active();
       }
      }
     catch (Exception e)
      {
      Progress.WriteError(d.hb.돒돏()+Name+d.hb.돒돀()+e.MessageOrInnerMessage(), d.hb.돏(), ConsoleColor.Red);
      }

     await Task.Delay(10000); // wait 10 seconds
     }

    try
     {
     // Runs once after cancellation, and any exception while reporting is ignored.
     Progress.WriteWarning(d.hb.돒뎚(), ConsoleColor.Yellow);
     this.SystemState=bbDBRIIISystemState.warning;
     }
    catch
     {
     }
    }

   async Task Passive()
    {
    // A disabled company is only reported; no server call is made and no state is updated.
    if (this.Enabled==false)
     {
     Progress.WriteMessage(d.hb.돒돇()+this.Name+d.hb.돒돖(), ConsoleColor.White);
     return;
     }

    var infos = await this.commander.GetCompanyInfos(this, false);

    // The order matters. Connection info creates vehicles before ProcessInfos routes files to
    // them. Download requests are rebuilt after the new data arrives. Data states are aggregated
    // last so they include everything this pass changed.
    this.UpdateConnectionInfo(infos);
    this.CheckDataStates();

    await this.ProcessInfos(infos);

    this.UpdateDownloadRequest();

    await this.ProcessAlivePacks();

    this.UpdateDataStates();
    Progress.WriteAction(d.hb.돀덺(), null, d.hb.돏(), ConsoleColor.DarkGreen);
    }

   async Task ProcessInfos(bbDBRIII_CompanyInfos infos)
    {
    // server 00

    if (infos.Info00!=null)
     {
     // Files are processed one at a time, first every Info00 file and then every Info01 file.
     foreach (var item in infos.Info00.Files)
      {
      await this.ProcessFile(item.Index, item.FileName);
      }
     }

    // server 01

    if (infos.Info01!=null)
     {
     foreach (var item in infos.Info01.Files)
      {
      await this.ProcessFile(item.Index, item.FileName!);
      }
     }
    }

   async Task ProcessAlivePacks()
    {
    // Iterates a copy of the list, so the lock is not held across the awaited server calls.
    foreach (var item in this.VozidlaGet())
     {
     await this.ProcessAlivePack(item);
     }
    }


   void Active()
    {
    }
   #endregion   

   #region KARTY   
   List<bbDBRIIIKarta_ths> karty = new List<bbDBRIIIKarta_ths>();

   public bbDBRIIIKarta_ths[] KartyGet()
    {
    lock (this.locker)
     {
     return this.karty.ToArray();
     }
    }

   /// <summary>
   /// Card numbers are compared exactly, so the same number with different casing or spacing
   /// creates a separate card.
   /// </summary>
   public bbDBRIIIKarta_ths FindOrCreateCard(string cislokarty, bool updateRZ = true)
    {
    lock (this.locker)
     {
     foreach (var item in karty)
      {
      if (item.CISLOKARTY==cislokarty) return item;
      }

     // With updateRZ false, an unknown card number returns null rather than adding a card.
     if (!updateRZ) return null;

     // As with vehicles, a new card is persisted before it is added, and the list is re-sorted.
     var dbCard = new bbDBRIII_KARTA();
     dbCard.CISLOKARTY=cislokarty;
     var card = new bbDBRIIIKarta_ths(this, dbCard);
     card.DBUpdate();
     this.karty.Add(card);
     this.karty.Sort();
     return card;
     }
    }

   #region LOAD   

   void LoadKarty()
    {
    // Same rules as LoadVozidla: nothing loads without a company ID, and the list is rebuilt and
    // sorted once.
    if (this.ID_DBRIII_FIRMA==null) return;

    lock (this.locker)
     {
     this.karty.Clear();

     foreach (var item in this.DB.GetCards(this.ID_DBRIII_FIRMA!))
      {
      var card = new bbDBRIIIKarta_ths(this, item);
      this.karty.Add(card);
      }

     this.karty.Sort();
     }
    }

   #endregion   

   public void Delete(bbDBRIIIKarta_ths karta)
    {
    lock (this.locker)
     {
     // The store record is deleted before the in-memory card is removed, so if the store call
     // throws, the card stays in the list.
     karta.DBDelete();

     this.karty.Remove(karta);
     this.Progress.WriteMessage(d.hb.돀뎻()+karta.CISLOKARTY, ConsoleColor.White);
     }
    }

   void ProcessCard(byte[] dat, string fn)
    {
    var tacho = dt_tacho_file.ReadTachoFile(dat);

    // Only card files are accepted; any other parse result throws, and ProcessFile logs the
    // exception.
    if (tacho is not dt_card_file card)
     {
     throw new Exception(d.hb.돀뎀());
     }

    var cislokarty0 = d.hb.돏();
    var cislokarty1 = d.hb.돏();
    var expiration = d.hb.돏();

    if (card.Tachograph is not null)
     {
     cislokarty0=card.Tachograph.EF_Identification.Card_Identification.Card_Number.GetText();
     cislokarty1=card.Tachograph.EF_Identification.Card_Identification.Card_Replacement_Index.ToString();
     expiration=card.Tachograph.EF_Identification.Card_Validity.Expiry_Date.ToString();
     }

    // When both generations are present, the G2 values overwrite the G1 values, so G2 wins.
    if (card.Tachograph_G2 is not null)
     {
     cislokarty0=card.Tachograph_G2.EF_Identification.Card_Identification.Card_Number.GetText();
     cislokarty1=card.Tachograph_G2.EF_Identification.Card_Identification.Card_Replacement_Index.ToString();
     expiration=card.Tachograph_G2.EF_Identification.Card_Validity.Expiry_Date.ToString();
     }

    // A card without a replacement index is rejected, because the index forms part of the card key
    // built below.
    if (cislokarty1==null || cislokarty1==d.hb.돏()) throw new Exception(d.hb.돀덶());

    DateTime lastdate = DateTime.MinValue;

    // The last date is the latest of the G1 first swipe, the G2 first swipe and the start of the
    // card's download day. For example, a download at 14:30 on a day after the latest first swipe
    // yields midnight of the download day.
    var lastdownload = bbDateTime.StartOfTheDay(card.Downloaded);

    if (card.Tachograph is not null)
     {
     if (lastdate<card.Tachograph.EF_Driver_Activity_Data.HistoricData.FirstSwipe)
      {
      lastdate=card.Tachograph.EF_Driver_Activity_Data.HistoricData.FirstSwipe;
      }
     }

    if (card.Tachograph_G2 is not null)
     {
     if (lastdate<card.Tachograph_G2.EF_Driver_Activity_Data.HistoricData.FirstSwipe)
      {
      lastdate=card.Tachograph_G2.EF_Driver_Activity_Data.HistoricData.FirstSwipe;
      }
     }

    if (lastdate<lastdownload) lastdate=lastdownload;

    // The key is the card number with the replacement index appended. Number "X123" with index 0
    // becomes "X1230", so a replacement card with a new index gets its own entry.
    this.FindOrCreateCard(cislokarty0+cislokarty1).LoadData(dat, fn, expiration, lastdate);
    }
   #endregion   

   /// <summary>
   /// Holds a vehicle index and a file name as a pair.
   /// </summary>
   class FileItem
    {
    public int Index { get; set; }
    public string? FileName { get; set; }
    }
  }
 }
