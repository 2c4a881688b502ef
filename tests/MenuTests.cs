/*
 * Each test opens the menu on the desktop and drives the kept Controller. It covers loading a
 * round, paid and unpaid purchases, restoring them, and the labels it takes over after the menu
 * reloads.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Controller's jobs in the menu scene: starting a round, the store, and the menu after a reload.
/// </summary>
public class MenuTests : Engine
{
    public MenuTests()
    {
        OpenMenu(RuntimePlatform.LinuxPlayer);
    }

    private static Controller Menu
    {
        get { return Controller.SharedController(); }
    }

    [Fact]
    public void StartGamePlayShowsLoadingAndLoadsTheLevel()
    {
        GameObject normal = GameObject.Find("Normal");
        Menu.StartGamePlay(1);
        // The menu is recorded as the last scene, the loading texture replaces Normal, and the
        // level has loaded by the next frames.
        Assert.Equal("MainMenuScene", Menu.lastScene);
        Assert.True(Menu.loadingTexture.activeSelf);
        Assert.False(normal.activeSelf);
        Play(0.1f);
        Assert.Equal("GamePlayScene1", Application.loadedLevelName);
        Assert.NotNull(GameController.SharedController());
    }

    [Fact]
    public void AnUnpaidPurchaseFails()
    {
        // Nothing is marked bought, so all three requests fail. Their lines are read after a short
        // play, and both flags stay false.
        Menu.PurchaseUnlimitedDynamite();
        Menu.PurchaseUnlimitedTime();
        Menu.RestorePurchases();
        Play(0.1f);
        Assert.Contains("purchase failed with error payment not made for " + Menu.unlimitedDynamiteId, Printed);
        Assert.Contains("purchase failed with error payment not made for " + Menu.unlimitedTimeId, Printed);
        Assert.Contains("restore failed", Printed);
        Assert.False(Menu.IsUnlimitedDynamitePurchased());
        Assert.False(Menu.IsUnlimitedTimePurchased());
    }

    [Fact]
    public void ABoughtProductSetsItsFlagAndReloadsTheMenu()
    {
        GameObject normal = GameObject.Find("Normal");
        // MarkBought makes the purchase succeed at once. The reload then destroys the old Normal,
        // which compares equal to null, and a new one is found.
        KTInApp.SharedController().MarkBought(Menu.unlimitedDynamiteId);
        Menu.PurchaseUnlimitedDynamite();
        Assert.True(Menu.IsUnlimitedDynamitePurchased());
        Assert.False(Menu.IsUnlimitedTimePurchased());
        Play(0.1f);
        Assert.True(normal == null);
        Assert.NotNull(GameObject.Find("Normal"));
    }

    [Fact]
    public void RestoreSetsTheBoughtProductsFlag()
    {
        KTInApp.SharedController().MarkBought(Menu.unlimitedTimeId);
        Menu.RestorePurchases();
        Assert.True(Menu.IsUnlimitedTimePurchased());
        Assert.False(Menu.IsUnlimitedDynamitePurchased());
    }

    [Fact]
    public void TheKeptControllerResetsTheReloadedMenu()
    {
        // The Controller outlives the reload, takes the new scene's score label, shows 42 as the
        // high score and hides the loading texture.
        Menu.SetScore(42);
        Application.LoadLevel("MainMenuScene");
        Play(0.1f);
        UILabel label = GameObject.Find("ScoreLabel").GetComponent<UILabel>();
        Assert.Same(label, Menu.scoreLabel);
        Assert.Equal("High Score: 42", label.text);
        Assert.False(Menu.loadingTexture.activeSelf);
    }
}
