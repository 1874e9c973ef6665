namespace Facebook.Common
{
    /// <summary>
    ///     Options that control Data Processing
    /// </summary>
    public class DataProcessingOptions
    {
        /// <summary>
        ///     Unlimited data processing
        /// </summary>
        public static readonly DataProcessingOptions NotLimited = new DataProcessingOptions(new string[] { }, null, null);

        /// <summary>
        ///     Limit data processing
        /// </summary>
        /// <remarks>
        ///     Can be GeoLocated as well but without specification on a particular location data processing will not be limited
        /// </remarks>
        public static readonly DataProcessingOptions LimitedWithGeolocation = new DataProcessingOptions(new string[] { "LDU" }, 0, 0);

        /// <summary>
        ///     Options that control options supported are
        /// </summary>
        public readonly string[] Options;

        /// <summary>
        ///     Defines the country where users are located.
        /// </summary>
        /// <remarks>
        ///     Set to 0 if this location is unknown or does not apply or nothing
        /// </remarks>
        public readonly int? Country;

        /// <summary>
        ///     Defines the state where users are located. This field is for use only in the US.
        /// </summary>
        /// <remarks>
        ///     Set to 0 if this location is unknown or does not apply or nothing
        /// </remarks>
        public readonly int? State;

        /// <summary>
        ///     Initializes a new instance of the <see cref="DataProcessingOptions" /> class.
        /// </summary>
        /// <param name="options">Options that control options supported are.</param>
        /// <param name="country">Defines the country where users are located.</param>
        /// <param name="state">Defines the state where users are located. This field is for use only in the US.</param>
        public DataProcessingOptions(string[] options, int? country, int? state)
        {
            // The array is stored by reference, so changing it later changes these options too.
            this.Options = options;
            this.Country = country;
            this.State = state;
        }
    }
}
