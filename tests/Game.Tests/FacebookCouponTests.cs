/*
 * Covers the Facebook popups, the back-key stack and the coupon flow. FB.loginError makes logins
 * fail on demand, and IgaworksUnityPluginAOS.CouponFile points coupon lookups at a CSV. Scene
 * loads a scene and then empties PEscapeManager, so each test starts with no back-key entries. The
 * coupon tests read mails back from the prefs list. The last test runs the game as a separate
 * player, driven by a list of commands, and checks its printed output.
 */
using System.Collections.Generic;
using System.IO;
using Facebook.Unity;
using IgaworksUnityAOS;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The Facebook popups, the coupon entry and the back key.</summary>
public class FacebookCouponTests
{
    /// <summary>Loads the scene, with nothing on the back-key stack.</summary>
    static void Scene(string name)
    {
        TestSupport.LoadScene(name);
        // Clearing after the load means entries pushed while the scene loaded don't take the first
        // back key.
        PEscapeManager.Inst.Clear();
    }

    static void Escape()
    {
        Engine.PressKey(KeyCode.Escape);
        // 0.1 seconds of game time lets the back-key press be handled.
        Engine.Run(0.1f);
    }

    [Fact]
    public void IntroLoginShowsConnectedOrFailedAndLogoutDisconnects()
    {
        TestSupport.FreshPrefs();
        Scene("Intro");
        PSceneIntro scene = Object.FindObjectOfType<PSceneIntro>();
        PUIPopupFBConnetCheck check = PWorldMapUIManager.Inst.uiPopupFBConnectCheck;

        // The result comes after the publish-permission login, half a second later.
        scene.OnClickFBLogin();
        // One second covers the half-second delay before the result popup opens.
        Engine.Run(1f);
        Assert.True(check.gameObject.activeSelf);
        Assert.Equal("You are connected to Facebook.", check.uiLabelMsg.text);
        Assert.True(GFaceBookManager.Inst.publishAction);
        Escape();
        Assert.False(check.gameObject.activeSelf);

        scene.OnClickFBLogout();
        Assert.False(GFaceBookManager.Inst.connected);

        // The next login fails with this message. It is reset in finally so that other tests log
        // in normally.
        FB.loginError = "The user denied the app";
        try
        {
            scene.OnClickFBLogin();
            Engine.Run(1f);
        }
        finally
        {
            FB.loginError = null;
        }
        Assert.True(check.gameObject.activeSelf);
        Assert.Equal("Could not connect to Facebook.", check.uiLabelMsg.text);
        Assert.False(GFaceBookManager.Inst.connected);
        check.OnClickClose();

        // An app request after that failed publish login reports its own success.
        string requestError = "no answer";
        // requestError starts non-null, so the null asserted below shows the callback ran and
        // reported no error.
        GFaceBookManager.Inst.Request((error, cancelled) => requestError = error, "Play with me", "1001", null, null, "Invite");
        Assert.Null(requestError);
    }

    [Fact]
    public void TheGameIsPausedOnlyWhileTheFacebookOverlayHidesIt()
    {
        // timeScale is reset in finally, so a failed assertion cannot leave the game paused for
        // later tests.
        try
        {
            GFaceBookManager.Inst.SendMessage("OnHideUnity", false);   // the SDK's overlay covers the game
            Assert.Equal(0f, Time.timeScale);
            GFaceBookManager.Inst.SendMessage("OnHideUnity", true);
            Assert.Equal(1f, Time.timeScale);
        }
        finally { Time.timeScale = 1f; }
    }

    [Fact]
    public void BackKeyClosesTheNewestPopupAndOpensTheExitPopupOnlyWhenNoneIsOpen()
    {
        TestSupport.FreshPrefs();
        Scene("Intro");
        PUIPopupAppClose exit = PWorldMapUIManager.Inst.uiPoupAppClose;
        exit.gameObject.SetActive(true);
        exit.OnClickShare();   // not connected: asks for a connection
        PUIPopupFBNeedConnection need = PWorldMapUIManager.Inst.uiPopupFBNeedConnection;
        Assert.True(need.gameObject.activeSelf);
        Assert.Equal("Connect to Facebook to share.", need.uiLabelMsg.text);

        // Each back key closes the newest popup: first the connection prompt, then the exit popup.
        // A third press, with nothing open, opens the exit popup again.
        Escape();
        Assert.False(need.gameObject.activeSelf);
        Assert.True(exit.gameObject.activeSelf);
        Escape();
        Assert.False(exit.gameObject.activeSelf);
        Escape();
        Assert.True(exit.gameObject.activeSelf);
        exit.OnNo();
    }

    [Fact]
    public void AKnownCouponMailsExactlyItsRewardsAndAnUnknownOneNothing()
    {
        string dir = TestSupport.FreshPrefs();
        string coupons = Path.Combine(dir, "coupons.csv");
        // One coupon row, ROOM5. The five mails asserted at the end are the rewards for this row.
        File.WriteAllText(coupons, "code,itemKey,itemName,quantity\nROOM5,5,Hungry room 5,265\n");
        IgaworksUnityPluginAOS.CouponFile = coupons;
        Scene("Map");
        // GIgawManager is enabled and stepped once so its start-up runs after the coupon file is
        // set.
        GIgawManager.Inst.enabled = true;
        Engine.Step();
        // After this load, Save(false) returns false while the wrong code has added nothing and
        // true once the valid code has added mail, per the asserts below.
        PMailBoxManager.Inst.Load(false);
        PUIPopupInputHungryCoupon input = PWorldMapUIManager.Inst.uiPopupInputHungryCoupon;

        input.gameObject.SetActive(true);
        input.uiInput.value = "WRONG5";
        input.OnClickOK();
        Assert.False(input.gameObject.activeSelf);
        Assert.True(PWorldMapUIManager.Inst.uiPopupWrongCouponNumber.gameObject.activeSelf);
        Assert.Equal("Invalid coupon number", PWorldMapUIManager.Inst.uiPopupWrongCouponNumber.uiLableMsg.text);
        Assert.False(PMailBoxManager.Inst.Save(false));
        PWorldMapUIManager.Inst.uiPopupWrongCouponNumber.OnClickClose();

        input.gameObject.SetActive(true);
        // Lower-case room5 is accepted for ROOM5.
        input.uiInput.value = "room5";
        input.OnClickOK();
        Assert.True(PWorldMapUIManager.Inst.uiPopupCheckMailBox.gameObject.activeSelf);
        Assert.True(PMailBoxManager.Inst.Save(false));
        List<string> mails = new List<string>();
        foreach (string mail in GCryptPlayerPrefs.GetList("pvz_mail_list"))
        {
            string[] f = mail.Split('&');
            // Every saved mail must come from the coupon source.
            Assert.Equal(PMailBoxManager.E_TYPE.E_HUNGRY_COUPON, (PMailBoxManager.E_TYPE)int.Parse(f[0]));
            mails.Add((PItemManager.E_TYPE)int.Parse(f[1]) + " " + f[2]);
        }
        Assert.Equal(new[] { "Cross 2", "Bomb 2", "Unicorn 2", "Clover 10", "Heart 3" }, mails);
    }

    [Fact]
    public void ACodeTypedInThePlayerIsTheOneChecked()
    {
        // Runs the player on fresh prefs through these steps: start, back, open the coupon popup,
        // type a code containing spaces, confirm, show the screen, quit.
        string output = TestSupport.RunPlayer(TestSupport.FreshPrefs(), "call PSceneIntro OnClickStart", "key escape",
            "call PUIPopupAppOption OnClickHungryCoupon", "type uiInput NO SUCH CODE",
            "call PUIPopupInputHungryCoupon OnClickOK", "show", "quit");

        // The output shows that the typed code, spaces included, reached the coupon check
        // unchanged.
        Assert.Contains("IGAWorks.Coupon.checkCoupon NO SUCH CODE", output);
        Assert.Contains("Wrong CouponNumber(Clone)/uiLableMsg  \"Invalid coupon number\"", output);
        Assert.DoesNotContain("Exception:", output);
    }
}
