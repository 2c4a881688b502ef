/*
 * Checks which launches print the interstitial lines of the ads. On Android in the free edition,
 * one is shown at launch and one when a round starts. None is shown on the desktop, in the pro
 * edition on an iPhone, or for a round after unlimited time is bought.
 */
using UnityEngine;
using Xunit;

public class AdTests : Engine
{
    private const string Shown = "Heyzap: interstitial shown";

    private int Count(string text)
    {
        // Splitting on the text gives one more piece than it has matches, so "a X b X" splits into
        // 3 pieces and counts 2.
        return Printed.Split(new[] { text }, System.StringSplitOptions.None).Length - 1;
    }

    [Fact]
    public void TheFreeEditionOnAPhoneShowsAnInterstitialAtLaunchAndEachRound()
    {
        StartRound(RuntimePlatform.Android);
        Assert.Contains("start heyzap", Printed);
        Assert.Equal(2, Count(Shown));
        AdManager.SharedController().ShowChartboostMoreApps();
        Assert.Contains("Chartboost: more apps shown", Printed);
    }

    [Fact]
    public void NoInterstitialOnTheDesktopInTheProEditionOrAfterAPurchase()
    {
        StartRound(RuntimePlatform.LinuxPlayer);
        Assert.Equal(0, Count(Shown));
        // Printed keeps every line since the test began, across each Host.Quit, so the counts
        // below include the earlier launches.
        Host.Quit();

        Application.platform = RuntimePlatform.IPhonePlayer;
        Host.Start("MainMenuScene");
        Controller.SharedController().isProVersion = true;
        Play(1);
        Assert.Equal(1, Count("start heyzap"));
        Assert.Equal(0, Count(Shown));
        Host.Quit();

        OpenMenu(RuntimePlatform.Android);
        KTInApp.SharedController().MarkBought(Controller.SharedController().unlimitedTimeId);
        Controller.SharedController().PurchaseUnlimitedTime();
        Controller.SharedController().StartGamePlay(1);
        Play(1);
        // The only line shown comes from the Android launch; the round after the purchase adds
        // none.
        Assert.Equal(1, Count(Shown));
    }
}
