/*
 * Sends feature-system calls to the server: it fetches features by event trigger or by token,
 * reports impressions, actions and closes, and checks which held features have expired or need
 * updates. Each method defines a local request factory and passes it, with one of the fixed static
 * RPC addresses, to the injected conveyor. It returns the conveyor's task unchanged. The request
 * is built inside that factory, so the session id is read from the shared ServerSession when the
 * conveyor invokes it, not when the method is called.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication.Features.Model;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.Communication.Features
{
  public class FeaturesApi : IFeaturesApi
  {
    /// <summary>
    /// These addresses are static, so every FeaturesApi instance shares the same seven RpcAddress
    /// objects, and each object has its own ServerCommunicator.
    /// </summary>
    private static readonly RpcAddress GetByEventIdsRpc = new RpcAddress(new ServerCommunicator(), "features/getByEventIds");
    private static readonly RpcAddress ImpressionRpc = new RpcAddress(new ServerCommunicator(), "features/impression");
    private static readonly RpcAddress ActionRpc = new RpcAddress(new ServerCommunicator(), "features/action");
    private static readonly RpcAddress CloseRpc = new RpcAddress(new ServerCommunicator(), "features/close");
    private static readonly RpcAddress GetExpiredFeatures = new RpcAddress(new ServerCommunicator(), "features/checkExpiration");
    private static readonly RpcAddress CheckUpdate = new RpcAddress(new ServerCommunicator(), "features/checkUpdate");
    private static readonly RpcAddress GetFeaturesByToken = new RpcAddress(new ServerCommunicator(), "features/getFeaturesByToken");

    private readonly IRequestConveyor _conveyor;
    private readonly ServerSession _serverSession;

    public FeaturesApi(IRequestConveyor conveyor, ServerSession serverSession)
    {
      _conveyor = conveyor;
      _serverSession = serverSession;
    }
    
    public Task<GetByEventIdResponse> GetByEventIdAsync(EventTrigger trigger)
    {
      // The enum is cast to its underlying int, so the server receives the trigger's numeric
      // value, not its name, and only one id is sent per call.
      var eventId = (int)trigger;
      // A local function instead of a built object gives the conveyor a factory, so the session id
      // is read each time the factory runs.
      GetByEventIdRequest RequestObj() => new GetByEventIdRequest {sid = _serverSession.SessionId, eventIds = eventId};

      return _conveyor.MakeRequestAsync<GetByEventIdResponse>(GetByEventIdsRpc, RequestObj);
    }
    
    public Task<GetFeaturesByTokenResponse> GetFeaturesByTokenAsync(string token)
    {
      GetFeaturesByTokenRequest RequestObj() => new GetFeaturesByTokenRequest {sid = _serverSession.SessionId, token = token};

      return _conveyor.MakeRequestAsync<GetFeaturesByTokenResponse>(GetFeaturesByToken, RequestObj);
    }

    public Task<ImpressionResponse> ImpressionAsync(ImpressionModel impressionModel)
    {
      // event_id carries the trigger as an int, as in GetByEventIdAsync.
      // impressionModel.InstrumentationModel is dereferenced only when the factory runs, and it
      // must be non-null at that point.
      ImpressionRequest RequestObj() => new ImpressionRequest
      {
        sid = _serverSession.SessionId,
        event_id = (int)impressionModel.Trigger,
        feature_id = impressionModel.FeatureId,
        source = impressionModel.Source,
        server_instrumentation_data = impressionModel.InstrumentationModel.ServerInstrumentationData,
      };
      
      return _conveyor.MakeRequestAsync<ImpressionResponse>(ImpressionRpc, RequestObj);
    }

    public Task<ActionResponse> ActionAsync(ulong componentId, InstrumentationModel instrumentationModel)
    {
      // The dictionary is built once, outside the factory, so every invocation of RequestObj
      // reuses this same instance. Its single entry holds componentId as a boxed ulong.
      var clientInstrumentationData = new Dictionary<string, object>
      {
        {"feature_component_id", componentId},
      };
      
      ActionRequest RequestObj() => new ActionRequest
      {
        sid = _serverSession.SessionId,
        client_instrumentation_data = clientInstrumentationData,
        server_instrumentation_data = instrumentationModel.ServerInstrumentationData,
      };

      return _conveyor.MakeRequestAsync<ActionResponse>(ActionRpc, RequestObj);
    }

    public Task<CloseResponse> CloseAsync(ulong featureId, InstrumentationModel instrumentationModel)
    {
      // Only the feature id and server instrumentation data are sent. instrumentationModel is
      // dereferenced inside the factory, not at call time.
      CloseRequest RequestObj() => new CloseRequest
      {
        sid = _serverSession.SessionId,
        feature_id = featureId,
        server_instrumentation_data = instrumentationModel.ServerInstrumentationData,
      };
      
      return _conveyor.MakeRequestAsync<CloseResponse>(CloseRpc, RequestObj);
    }
    
    public Task<ExpiredFeaturesResponse> CheckFeaturesExpirationAsync(ulong[] existingFeaturesIds)
    {
      // The caller's array goes into the request without being copied, so changes made to it
      // before the factory runs appear in what is sent.
      ExpiredFeaturesRequest RequestObj() => new ExpiredFeaturesRequest
      {
        sid = _serverSession.SessionId,
        featureIds = existingFeaturesIds
      };
      
      return _conveyor.MakeRequestAsync<ExpiredFeaturesResponse>(GetExpiredFeatures, RequestObj);
    }
    
    public Task<UpdateFeaturesResponse> CheckFeaturesUpdateAsync(UpdateFeatureRequestDto[] featuresToCheck)
    {
      // As with the expiration check, the caller's array is referenced as is. An empty array is
      // passed through unchanged.
      UpdateFeaturesRequest RequestObj() => new UpdateFeaturesRequest
      {
        sid = _serverSession.SessionId,
        features = featuresToCheck,
      };
      
      return _conveyor.MakeRequestAsync<UpdateFeaturesResponse>(CheckUpdate, RequestObj);
    }
  }
}
