using com.sdkUnity;
using pay.unity;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    private readonly Evledex4Unity bridge = Evledex4Unity.Instance;

    public JobTests()
    {
        PlayerPrefs.DeleteAll();
        UnityPayAbuse.paid = false;
    }

    [Fact]
    public void StartHandsTheCallbackObjectsToBothSdks()
    {
        Assert.Equal("AdVideoCallBack", UnityApiAbuse.handle);
        Assert.Equal("PayCallback", UnityPayAbuse.handle);
        Assert.Equal("AdVideoCallBack", AdVideoCallBack.Instance.gameObject.name);
        Assert.Equal("PayCallback", AdPayCallback.Instance.gameObject.name);
    }
}
