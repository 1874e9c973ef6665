using System.Collections.Generic;

namespace BB.Features.StyleUi.Common.ErrorReporter
{
    /// <summary>
    /// Provides method for handling <see cref="StyleUiOperationError"/>
    /// </summary>
    public interface IStyleUiErrorHandler
    {
        /// <summary>
        /// Handles <see cref="StyleUiOperationError"/>
        /// </summary>
        /// <param name="resourcePath">Path to resource for error's information</param>
        /// <param name="operationError">Error for handling</param>
        void Handle(string resourcePath, StyleUiOperationError operationError);

        /// <summary>
        /// Converts seversal <param name="operationErrors"></param> into a single errors with <paramref name="resourcePath"/>
        /// as GroupId and handle it on the basis of the analytics filters
        /// </summary>
        /// <param name="resourcePath">ExperimentName / ResourcePath for resource, which tiggered the error.</param>
        /// <param name="operationErrors"></param>
        void HandleWithGroupId(string resourcePath, IReadOnlyCollection<StyleUiOperationError> operationErrors);
    }
}
