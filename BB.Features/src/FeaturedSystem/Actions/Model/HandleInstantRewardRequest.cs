/*
 * Authenticated request body that adds a serverContext dictionary to the fields of
 * AuthenticatedRequestBase.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BB.Features.FeaturedSystem;

namespace BB.Features.FeaturedSystem.Actions.Model
{
public class HandleInstantRewardRequest : BB.Features.Communication.Common.Model.AuthenticatedRequestBase
{
		public IReadOnlyDictionary<string, object> serverContext;
}
}
