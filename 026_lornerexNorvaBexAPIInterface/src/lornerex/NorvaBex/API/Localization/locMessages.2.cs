namespace lornerex.NorvaBex.API.Localization
{
    public partial class locMessages
    {
    }
}
