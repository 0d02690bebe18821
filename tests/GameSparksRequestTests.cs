using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using Xunit;

public class GameSparksRequestTests : TestScene
{
	[Fact]
	public void DeviceAndGoogleRequestsBuildAuthenticationResponses()
	{
		AuthenticationResponse first = null, again = null, google = null, bad = null;
		new DeviceConnectRequestWithCustomDeviceID().setParam("deviceId", "device-42").Send(r => first = r);
		new DeviceConnectRequestWithCustomDeviceID().setParam("deviceId", "device-42").Send(r => again = r);
		new GoogleConnectRequest().setParam("code", "auth-code").Send(r => google = r);
		new GoogleConnectRequest().Send(r => bad = r);

		Assert.False(first.HasErrors);
		Assert.True(first.NewPlayer);
		Assert.Equal(first.UserId, again.UserId);
		Assert.False(again.NewPlayer);
		Assert.NotEqual(first.UserId, google.UserId);
		Assert.True(bad.HasErrors);
		Assert.Null(bad.UserId);
	}
}
