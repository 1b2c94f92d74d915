using Xunit;

public class NetworkErrorTests
{
    [Fact]
    public void UnsetNetworkErrorIsNoConnect()
    {
        // AEDirector.cs: NoError comes last, so an unset NetworkError is NoConnect
        NetworkError error = default(NetworkError);
        Assert.Equal(NetworkError.NoConnect, error);
        Assert.NotEqual(NetworkError.NoError, error);
    }
}
