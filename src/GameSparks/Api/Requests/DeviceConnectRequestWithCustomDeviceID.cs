/*
 * Defines a typed request sent under the "DeviceAuthenticationRequest" type, whose reply is
 * wrapped as an AuthenticationResponse. Callers add fields through setParam, which returns the
 * same instance so calls can chain before sending.
 */
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;
using GameSparks.Core;
using GameSparks.RT;

//Generated 
namespace GameSparks.Api.Requests{
	/// <summary>
	/// The request type sent is "DeviceAuthenticationRequest".
	/// </summary>
	public class DeviceConnectRequestWithCustomDeviceID : GSTypedRequest<DeviceConnectRequestWithCustomDeviceID, AuthenticationResponse> 
	{
		public DeviceConnectRequestWithCustomDeviceID() : base("DeviceAuthenticationRequest"){
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new AuthenticationResponse(response);
		}
		
		/// <summary>
		/// Adds any string field under any key, so the caller chooses the field names the server
		/// expects; reusing a key goes through AddString again with the new value.
		/// </summary>
		public DeviceConnectRequestWithCustomDeviceID setParam(string param, string val) {
			request.AddString(param, val);
			return this;
		}
	}
}
