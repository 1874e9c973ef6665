namespace Facebook.Common.Model
{
    using System;

    /// <summary>
    /// Mutable struct: copies are independent, so changing a copy leaves the stored value
    /// unchanged.
    /// </summary>
    public struct AccessToken
    {
        /// <summary>
        ///     Token itself
        /// </summary>
        public string Token;

        /// <summary>
        ///     Whether the token supports prolongation
        /// </summary>
        public bool SupportsProlongation;

        /// <summary>
        ///     Time when token expires
        /// </summary>
        public DateTime ExpirationTime;

        /// <summary>
        ///     Time when data access token expires
        /// </summary>
        public DateTime DataAccessExpirationTime;

        /// <summary>
        /// Two separate expiry times are kept: one for the token and one for data access.
        /// </summary>
        public AccessToken(string token, bool supportsProlongation, DateTime expirationTime, DateTime dataAccessExpirationTime)
        {
            Token = token;
            SupportsProlongation = supportsProlongation;
            ExpirationTime = expirationTime;
            DataAccessExpirationTime = dataAccessExpirationTime;
        }
    }
}
