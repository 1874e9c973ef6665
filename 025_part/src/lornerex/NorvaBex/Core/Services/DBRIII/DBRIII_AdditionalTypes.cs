namespace lornerex.NorvaBex.Core.Services.DBRIII
{
    /// <summary>
    /// Declared from worst to best, so a higher value means a healthier system.
    /// </summary>
    public enum bbDBRIIISystemState : int
    {
        error,
        warning,
        ok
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
        online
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
        OFF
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
        ok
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
        passive        
    }
}
