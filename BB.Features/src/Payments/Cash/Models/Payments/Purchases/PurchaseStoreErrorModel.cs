/*
 * Represents a store error as a chain of levels linked through InnerError. Code and description
 * lookups search every level, and the context dictionaries flatten the chain into suffixed keys.
 * The protected constructor means only derived types create instances.
 */
using System;
using System.Collections.Generic;

namespace BB.Features.Payments.Cash.Models.Payments.Purchases
{
    public class PurchaseStoreErrorModel
    {
        public readonly string Error;
        public readonly string ErrorCode;
        public readonly PurchaseStoreErrorModel InnerError;

        protected PurchaseStoreErrorModel(string error, string errorCode, PurchaseStoreErrorModel innerError)
        {
            Error = error;
            ErrorCode = errorCode;
            InnerError = innerError;
        }

        public bool HasErrorCode => ErrorCode != null;

        public bool HasInnerError => InnerError != null;

        /// <summary>
        /// A null ErrorCode at any level is skipped there, and inner codes below it are still
        /// checked.
        /// </summary>
        public bool FindErrorCode(string errorCode)
        {
            // The comparison ignores case, so "e1" matches a code of "E1" two levels down.
            return (HasErrorCode && ErrorCode.Equals(errorCode, StringComparison.OrdinalIgnoreCase))
                || (InnerError?.FindErrorCode(errorCode) ?? false);
        }

        public bool ContainsDescription(string errorDescription)
        {
            // A case-insensitive substring test at each level; every level that is visited needs a
            // non-null Error.
            return Error.IndexOf(errorDescription, StringComparison.OrdinalIgnoreCase) >= 0
                || (InnerError?.ContainsDescription(errorDescription) ?? false);
        }

        public virtual Dictionary<string, object> GetDiagnosticContext()
        {
            var context = GetGeneralContext();
            // Inner keys get an "_inner" suffix at each level, so the code of the second inner
            // error appears as "purchase_store_error_code_inner_inner".
            if (HasInnerError)
                foreach (var pair in InnerError.GetDiagnosticContext())
                    context.Add($"{pair.Key}_inner", pair.Value);

            return context;
        }

        public virtual Dictionary<string, object> GetInfoContext()
        {
            var context = GetGeneralContext();
            if (HasInnerError)
                foreach (var pair in InnerError.GetInfoContext())
                    context.Add($"{pair.Key}_inner", pair.Value);

            return context;
        }

        private Dictionary<string, object> GetGeneralContext()
        {
            // The description combines code and message, so code "5" with error "Timeout" gives
            // "Code 5 Timeout".
            return new Dictionary<string, object>
            {
                {"purchase_store_error", Error},
                {"purchase_store_error_code", ErrorCode},
                {"purchase_store_error_description", $"Code {ErrorCode} {Error}"},
            };
        }
    }
}
