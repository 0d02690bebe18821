/*
 * Defines a typed request sent as "GooglePlusConnectRequest" whose reply becomes an
 * AuthenticationResponse. Fields are added as strings through the chainable setParam before the
 * request is sent.
 */
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;
using GameSparks.Core;
using GameSparks.RT;

//Generated 
namespace GameSparks.Api.Requests{
	public class GoogleConnectRequest : GSTypedRequest<GoogleConnectRequest, AuthenticationResponse> 
	{
		public GoogleConnectRequest() : base("GooglePlusConnectRequest"){
		}
		
		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new AuthenticationResponse(response);
		}
		
		public GoogleConnectRequest setParam(string param, string val) {
			request.AddString(param, val);
			return this;
		}
		
	}
}
