using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void Boot_shows_the_copyright_starts_the_ads_and_loads_the_game_after_two_seconds()
    {
        EngineHost.Reset();
        // Clears what the base constructor's boot printed, so the ad check below sees only this
        // boot.
        Printed();
        Session.Start(null);
        Session.Wait(0.1f);
        Assert.True(Named("Copyright").activeInHierarchy);
        Assert.Contains("ad init", Printed());
        Session.Wait(1.5f);
        Assert.Equal("Scene-Init", SceneManager.GetActiveScene().name);
        Session.Wait(0.6f);
        Assert.Equal("Scene-Dev", SceneManager.GetActiveScene().name);
        Assert.NotNull(Find<GameManager>());
    }

    [Fact]
    public void Localize_shows_its_key_in_the_current_language()
    {
        Assert.Equal("背包", Text("InventoryTitle"));
    }
}
