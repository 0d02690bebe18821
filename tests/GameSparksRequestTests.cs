/*
 * Checks that a device connect request with a custom device id gets an answer read as an
 * authentication response for a new player.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using Xunit;

public class GameSparksRequestTests : TestScene
{
	[Fact]
	public void DeviceRequestReadsTheServerAnswerAsAnAuthenticationResponse()
	{
		AuthenticationResponse answer = null;
		// The callback has run before Send returns, because the answer is checked straight after.
		new DeviceConnectRequestWithCustomDeviceID().setParam("deviceId", "device-42").Send(r => answer = r);

		Assert.False(answer.HasErrors);
		Assert.True(answer.NewPlayer);
		Assert.False(string.IsNullOrEmpty(answer.UserId));
	}
}
