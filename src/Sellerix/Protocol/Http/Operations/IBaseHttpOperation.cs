using Sellerix.Logger;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Types.Interfaces;
using System;
using System.Collections.Generic;
using Sellerix.Extensions;
using Sellerix.Protocol.Http.Enums;
using Sellerix.Protocol.Http.RequestAndResponse;
using Sellerix.Protocol.Http.Interfaces;

namespace Sellerix.Protocol.Http.Operations
{
	/// <summary>
    /// Non platform dependent operation.
    /// </summary>
    public interface IBaseHttpOperation : Sellerix.Protocol.CustomOperations.IBaseOperation
    {
        /// <summary>
        /// http method type: GET, POST, PUT, DELETE
        /// </summary>
        HttpMethodType HttpMethod { get; }

        /// <summary>
        /// Defines if the operation is concurred: When ProcessRequest is concurred, the object instance is 
        /// created in the parent thread, and OnRequestAsync is called in different thread.
        /// Note that concurred might NOT set different thread, return will the Task (JAVA, iOS) or Concurred is any API has async API then it is concurred
        /// </summary>
        bool IsConcurred { get; }

        /// <summary>
        /// Defines if the operation is async call
        /// </summary>
        bool IsAsync { get; }


        /// <summary>
        /// This list of list of request header, which needs to include to request http headers.
        /// </summary>		
        IList<string> RequiredRequestHeaders { get; }

        /// <summary>
        /// This list of list of respones header, which needs to include to request http headers.
        /// </summary>		
        IList<string> RequiredResponseHeaders { get; }

        /// <summary>
        /// Canonical URL used when building the signed request.
        /// </summary>
        string GetCanonicalUrl { get; }


        /// <summary>
        /// The method validates all the required headers to be the same as given in the dictionary.
        /// </summary>
        bool IsValidHeaders(IDictionary<string, string> headers, IServerPeer serverPeer);


        /// <summary>
        /// The operation calls the server synchronously.
        /// </summary>
        IHttpOperationResponse OnOperationRequest(byte[] bytes, IServerPeer peer);

        /// <summary>
        /// Called to get the data for response.
        /// </summary>
        /// <returns>
        /// The data is JSON serializable object. 
        /// </returns>
        IHttpOperationResponse OnOperationRequest(object request, IServerPeer serverPeer);

        /// <summary>
        /// Called to get the request messages.
        /// </summary>
        System.Threading.Tasks.Task<IHttpOperationResponse> OnOperationRequestAsync(string base64, IServerPeer peer);
        /// <summary>
        /// Overload that lets the caller cancel a long-running operation.
        /// </summary>
        System.Threading.Tasks.Task<IHttpOperationResponse> OnOperationRequestAsync(string base64, IServerPeer peer, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Called to get the request messages. This should be called ONLY from voip server
        /// </summary>
        System.Threading.Tasks.Task<IHttpOperationResponse> OnOperationAsyncRequest(object request, IServerPeer serverPeer);
    }

	/// <summary>
    /// This interface must be implemented on client when used with HttpServer.
    /// ServerPeer handles the authorization.
    /// </summary>
    public interface IServerPeer : Sellerix.Protocol.CustomOperations.IPeer
    {
        /// <summary>
        /// Hooks the server uses to check the custom X, X-APP-ID and X-APP-V headers per request,
        /// and to produce a new X value for the response.
        /// </summary>
        bool IsValidHeaderX(string value);
        bool IsValidAppId(string value);
        /// <summary>
        /// Returns the value to send back in the X header.
        /// </summary>
        string UpdateHeaderX();
        bool IsValidVersion(string value);
    }

    /// <summary>
    /// Delegate is used to asynchronously process the request.
    /// </summary>
    public delegate TR OperationRequestAsyncHandler<in T, out TR>(T request, Sellerix.Protocol.CustomOperations.IPeer peer);

    /// <summary>
    /// Delegate is used to synchronously process the request.
    /// </summary>
    public delegate TR OperationRequestHandler<in T, out TR, TR1>(T request, Sellerix.Protocol.CustomOperations.IPeer peer, out TR1 changePropertiesDTO);
}
