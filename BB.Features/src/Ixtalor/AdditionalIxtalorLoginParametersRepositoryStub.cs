/*
 * Stands in for the login-parameters repository: AddOrUpdateParameter and RemoveParameter leave
 * the dictionary untouched, so AdditionalParameters always exposes an empty read-only view.
 */
using System.Collections.Generic;

namespace BB.Features.Ixtalor
{
    public class AdditionalIxtalorLoginParametersRepositoryStub : IAdditionalIxtalorLoginParametersRepository
    {
        private readonly Dictionary<string, object> _additionalParameters = new Dictionary<string, object>();

        public IReadOnlyDictionary<string, object> AdditionalParameters => _additionalParameters;
		
		public void AddOrUpdateParameter(string key, object value)
        {}
		
        public void RemoveParameter(string key)
        {}
    }
}
