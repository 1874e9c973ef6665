/*
 * Calls the server's facebook/updatePermissions RPC for the current session. UpdateAsync gives the
 * request conveyor a factory that builds an UpdatePermissionsRequest carrying the session id. It
 * then returns the UpdatePermissionsResponse the conveyor yields, whose only field is a success
 * flag.
 */
using System;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.Communication.Common.Model;
using Core.Http;

namespace BB.Features.SocialNetwork.Communication
{
  internal class UpdatePermissionsApi : IUpdatePermissionsApi
  {
    private readonly IRequestConveyor _requestConveyor;
    private readonly ServerSession _serverSession;
    /// <summary>
    /// Because it is static, every instance shares one RpcAddress bound to a ServerCommunicator and
    /// the facebook/updatePermissions path.
    /// </summary>
    private static readonly RpcAddress UpdatePermissionsRpc = new RpcAddress(new ServerCommunicator(), "facebook/updatePermissions");

    public UpdatePermissionsApi(IRequestConveyor requestConveyor, ServerSession serverSession)
    {
      _requestConveyor = requestConveyor;
      _serverSession = serverSession;
    }

    public async Task<UpdatePermissionsResponse> UpdateAsync()
    {
      // This is a factory rather than a built request. SessionId is read each time the conveyor
      // invokes it, so every request it builds carries the session id current at that moment.
      Func<object> requestFactory = () => new UpdatePermissionsRequest
      {
        sid = _serverSession.SessionId
      };
      // ConfigureAwait(false) lets the continuation run without returning to the captured
      // synchronization context. The conveyor's result is passed straight through.
      return await _requestConveyor.MakeRequestAsync<UpdatePermissionsResponse>(UpdatePermissionsRpc, requestFactory, new RequestExecutionParams(true))
        .ConfigureAwait(false);
    }
  }

  /// <summary>
  /// Adds no fields of its own; the session id goes into sid, which comes from
  /// AuthenticatedRequestBase.
  /// </summary>
  internal class UpdatePermissionsRequest : AuthenticatedRequestBase
  {
  }

  // ReSharper disable once InconsistentNaming
  public class UpdatePermissionsResponse
  {
    public bool success;
  }
}
