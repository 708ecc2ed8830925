using System.IO;
using UnityEngine.UI;
using Xunit;

public class SmokeTests : Scene
{
    [Fact]
    public void OpensLevel()
    {
        OpenLevel();
        Assert.Equal("Level 1", Find<Text>("tx_level").text);
    }
}
