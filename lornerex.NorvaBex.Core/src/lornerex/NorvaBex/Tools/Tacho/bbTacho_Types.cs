namespace lornerex.NorvaBex.Tools.Tacho
{
    /// <summary>
    /// Data generation of a record set; the second byte of a record header tells it (0/1 Gen1 data
    /// and signature, 2/3 Gen2 data and signature).
    /// </summary>
    internal enum bbTacho_DataType
    {
        Gen1,
        Gen2
    }

    /// <summary>
    /// Card type, from the first byte of EF_Application_Identification (1 to 4).
    /// </summary>
    internal enum bbTacho_CardType
    {
        Driver,
        Workshop,
        Control,
        Company
    }
}
