/*
 * Drives the app through the App harness, which boots it, reads the visible screen text, sends tap
 * and drag commands and advances frames until a condition holds or time runs out. The tests cover
 * the intro pages after start-up, retrying when offline, message windows with countdowns and
 * buttons, and how the form stack hides, freezes and restores forms. Tests that pass boot: false
 * either boot by hand after preparing the environment or drive managers directly without the
 * start-up flow.
 */
using System;
using ApplicationManager;
using Logic;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// J1 start-up, J18 messages and the forms framework.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void ANewUserDragsThroughTheIntroPagesToTheWeChatButton()
        {
            using (var app = new App())
            {
                Assert.True(app.WaitFor("Page1"));
                Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                Assert.NotNull(GameObject.Find("ShareSDKManager(Clone)"));
                // One drag is not enough: after the first the button must still be absent, and
                // only the second reaches the page with the button.
                app.Do("drag dragScroll -500 0");
                // A condition that never holds just lets the app run for the whole span, giving
                // the scroll time to settle.
                app.RunUntil(() => false, 0.5f);
                Assert.DoesNotContain("WechatBtn", app.Screen());
                app.Do("drag dragScroll -500 0");
                Assert.True(app.WaitFor("WechatBtn [button]"));
                Assert.DoesNotContain("Page1", app.Screen());
            }
        }

        [Fact]
        public void OfflineStartAsksAgainUntilTheNetworkIsBack()
        {
            using (var app = new App(boot: false))
            {
                // Boot is deferred so the offline switch is already set when start-up checks the
                // network.
                Environment.SetEnvironmentVariable("STUB_OFFLINE", "1");
                app.Player.Boot();
                Assert.True(app.WaitFor("网络出错,请检查网络!"));
                app.Do("tap btn");
                // Retrying while still offline must show the same error again instead of going on.
                Assert.True(app.WaitFor("网络出错,请检查网络!"));
                Environment.SetEnvironmentVariable("STUB_OFFLINE", null);
                // With the switch cleared, the next retry must get through to the first intro page
                // and remove the error.
                app.Do("tap btn");
                Assert.True(app.WaitFor("Page1"));
                Assert.DoesNotContain("网络出错", app.Screen());
            }
        }

        [Fact]
        public void ACountdownClosesItsWindowAndALaterMessageIsNotClosedByAnOldTimer()
        {
            using (var app = new App(boot: false))
            {
                bool called = false;
                MessageManager.getSingleton().ShowMessageWindow("first", 2, () => called = true);
                Assert.True(app.WaitFor("first"));
                Assert.True(app.RunUntil(() => called, 4));
                Assert.DoesNotContain("first", app.Screen());

                // The second window has a 2-second countdown; a third message arrives after 1
                // second without one. Once the old countdown would have run out, "third" must
                // still be visible, so a stale timer must not close the window's later message.
                MessageManager.getSingleton().ShowMessageWindow("second", 2);
                app.RunUntil(() => false, 1);
                MessageManager.getSingleton().ShowMessageWindow("third");
                app.RunUntil(() => false, 2);
                Assert.Contains("third", app.Screen());
            }
        }

        [Fact]
        public void EachOfTwoButtonsClosesTheWindowOnlyWhenAsked()
        {
            using (var app = new App(boot: false))
            {
                int first = 0, second = 0;
                // Each button takes a label, whether it closes the window, and a callback; the
                // first stays open and the second closes.
                MessageManager.getSingleton().ShowMessageWindowWithBtns("choose", "stay", false, () => first++, "go", true, () => second++);
                Assert.True(app.WaitFor("choose"));
                app.Do("tap btn");
                Assert.Equal(1, first);
                Assert.Contains("choose", app.Screen());
                app.Do("tap btn2");
                Assert.Equal(1, second);
                Assert.DoesNotContain("choose", app.Screen());
            }
        }

        [Fact]
        public void APopUpFreezesTheFormBelowAndClosingRedisplaysIt()
        {
            using (var app = new App(boot: false))
            {
                var page = UIManager.GetInstance().ShowAndGetUIForm(UIConstant.LauncherPage);
                var group = page.GetComponent<CanvasGroup>();
                Assert.True(group.interactable);
                // A pop-up keeps the form below it active but makes it non-interactive until the
                // pop-up closes.
                UIManager.GetInstance().ShowUIForms(UIConstant.SMSRegisterPage);
                Assert.True(page.gameObject.activeSelf);
                Assert.False(group.interactable);
                UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.SMSRegisterPage);
                Assert.True(group.interactable);
                // A full page hides the form below it entirely, and closing the page shows it
                // again.
                UIManager.GetInstance().ShowUIForms(UIConstant.WeChatLoginPage);
                Assert.False(page.gameObject.activeSelf);
                UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.WeChatLoginPage);
                Assert.True(page.gameObject.activeSelf);

                // A message hidden by a full page leaves the stack: shown again, it closes nothing above it.
                MessageManager.getSingleton().ShowMessageWindow("手机号或密码错误", 3);
                UIManager.GetInstance().ShowUIForms(UIConstant.WeChatLoginPage);
                UIManager.GetInstance().ShowUIForms(UIConstant.SMSRegisterPage);
                MessageManager.getSingleton().ShowMessageWindow("提交成功", 1);
                Assert.True(app.WaitFor("提交成功"));
                // The new message must close on its own timer and leave both pages open beneath
                // it.
                Assert.True(app.RunUntil(() => !app.Screen().Contains("提交成功"), 3));
                Assert.Contains("WeChatLoginPage", app.Screen());
                Assert.Contains("SMSRegisterPage", app.Screen());
            }
        }
    }
}
