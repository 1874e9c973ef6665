namespace lornerex.NorvaBex.Core.Services.DBRIII
{
    /// <summary>
    /// Declared from worst to best, so a higher value means a healthier system.
    /// </summary>
    public enum bbDBRIIISystemState : int
    {
        /// <summary>No connection at all (below error).</summary>
        Disconnected = -1,
        error,
        warning,
        ok,

        // names the status panel uses
        Error = error
    }
    
    /// <summary>
    /// Values rise from not configured to online, so code can compare states by order.
    /// </summary>
    public enum bbDBRIIIVozidloConnectionState : int
    {
        notConfiguredOnServer,
        lost,
        unawailable,
        sleeping,
        awake,
        online,

        // names the company page and the company task use: a vehicle its server no longer lists,
        // the only one that may be deleted
        None = notConfiguredOnServer,
        OK1 = notConfiguredOnServer
    }

    /// <summary>
    /// The download states under the name the company task reads them by: pracuje is a vehicle
    /// free for the next request, no download waiting or running (enState.sleeping).
    /// </summary>
    public static class bbDBRIIIDownloadStates
    {
        public const bbDBRIIIDownloadState_ths.enState pracuje = bbDBRIIIDownloadState_ths.enState.sleeping;
    }

    /// <summary>
    /// No explicit values are given, so OK is zero and ERR is 4; inserting a member shifts every
    /// later code.
    /// </summary>
    public enum bbDBRIIIServerState
    {
        OK,
        ACC,
        PASS,
        UNK,
        ERR,
        OFF,

        // names the status panel uses: an error, a server off (warning) and one not reached yet
        Error = ERR,
        Warning = OFF,
        Connecting = UNK
    }

    /// <summary>
    /// The error state is zero, so a default-initialised value reads as error, not missing.
    /// </summary>
    public enum bbDBRIIIDataState
    {
        /// <summary>
        /// Načítání dat, spojovacích nebo souborových, probíhalo chybně, ChO server neodpověděl, soubor neexistuje apod.
        /// </summary>
        error,
        /// <summary>
        /// Načítání dat proběhlo správně, ale data neexistují, ChO server odpověděl, že resp neměl k dispozici požadovaná data, na V UR neexistuje zvolené řízení apod.
        /// </summary>
        missing,
        /// <summary>
        /// Načítání dat proběhlo správně a data existují
        /// </summary>
        ok,

        // names the status panel uses
        Error = error,
        Waiting = missing,
        Downloaded = ok
    }

    /// <summary>
    /// Active is zero, so an unset mode defaults to active.
    /// </summary>
    public enum bbDBRIIICompanyMode
    {
        /// <summary>
        /// Vozidla svázaná s firmou se stahují z V UR. Stejně jsou svázány i pokuty..
        /// </summary>
        active,
        /// <summary>
        /// Vozidla nejsou svázána s firmou ve V UR, ale stahují se při pravidelné agregaci pro V UR.
        /// Stejně tak příslušné pokuty.
        /// </summary>
        passive,

        // names the status panel uses: an active company dispatches the downloads with its card
        // (its lists are not loaded), a passive one takes the data its units upload
        Dispatcher = active,
        DataUpload = passive
    }
}
