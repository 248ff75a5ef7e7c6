/*
 * Checks the HUD elements against scene time. The clock follows the sky's time, toasts expire
 * after about five seconds and at most five show at once, a popup unlocks the cursor until it is
 * closed, and a subtitle lasts its given duration. Timings are bracketed by running the scene just
 * before and just after each limit.
 */
using _Project.Scripts.Runtime.GUi.Notifications;
using _Project.Scripts.Runtime.GUi.Popups;
using _Project.Scripts.Runtime.GUi.Subtitles;
using _Project.Scripts.Runtime.LocatorServices;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class HudTests : SceneTest
    {
        [Fact]
        public void ClockShowsTheSkyTime()
        {
            Run(1.5f);
            Assert.Equal("08:01", Scene.ClockText.text);

            // The clock shows 21:05 after the sky time is set and the scene runs 1.5 s.
            EnviroSkyMgr.instance.SetTime(1, 1, 21, 5, 0);
            Run(1.5f);

            Assert.Equal("21:05", Scene.ClockText.text);
        }

        [Fact]
        public void SentToastShowsWithItsSoundAndGoesAfterItsLifetime()
        {
            NotificationSender delivery = Scene.NewNotificationSender("Delivery arrived");
            NotificationSender wreck = Scene.NewNotificationSender("Vehicle wrecked");

            delivery.Send();
            Run(1f);
            wreck.Send("Vehicle wrecked (20$)");
            Run(0.1f);

            // The text passed to Send replaces the sender's own text.
            Assert.Equal("Delivery arrived | Vehicle wrecked (20$)", GameScene.Shown(Scene.NotificationsPanel));
            // Sounds beginning with car_ and the introduction sound come from the scene's own
            // background, so they are filtered out.
            Assert.Equal(new[] { "notification", "notification" }, Scene.SoundsStarted.Where(x => !x.StartsWith("car_") && x != "introduction"));
            // At 5.1 s the first toast (sent at 0 s) is gone while the second (age 4.1 s) remains.
            // At 6.1 s the second is gone too, so the lifetime lies between 4.1 and 5.1 s.
            Run(4f);
            Assert.Equal("Vehicle wrecked (20$)", GameScene.Shown(Scene.NotificationsPanel));
            Run(1f);
            Assert.Equal("none", GameScene.Shown(Scene.NotificationsPanel));
        }

        [Fact]
        public void AtMostFiveToastsShowAndTheOldestMakesRoom()
        {
            NotificationSender sender = Scene.NewNotificationSender("");
            for (int i = 1; i <= 5; i++)
            {
                sender.Send("toast " + i);
                Run(0.5f);
            }

            // Toasts go out at 0, 0.5, 1, 1.5 and 2 s. At 5.1 s only toast 1 has expired.
            Run(2.6f);
            Assert.Equal("toast 2 | toast 3 | toast 4 | toast 5", GameScene.Shown(Scene.NotificationsPanel));
            sender.Send("toast 6");
            Run(0.1f);
            sender.Send("toast 7");
            Run(0.1f);

            // Toast 2 (age 4.7 s) would still be alive, but it is dropped when toast 7 arrives,
            // which caps the list at five.
            Assert.Equal("toast 3 | toast 4 | toast 5 | toast 6 | toast 7", GameScene.Shown(Scene.NotificationsPanel));
            Run(2f);
            // At 7.3 s toasts 3 to 5 have expired and toasts 6 and 7 remain.
            Assert.Equal("toast 6 | toast 7", GameScene.Shown(Scene.NotificationsPanel));
        }

        [Fact]
        public void PopupCloseButtonRunsTheCallback()
        {
            PopupUISender sender = Scene.NewPopupSender("Your storage holds paint");
            bool closed = false;

            sender.Show(() => closed = true);
            Run(0.2f);

            Assert.Equal("Your storage holds paint [OK]", GameScene.Shown(Scene.PopupsPanel));
            // Full alpha after 0.2 s shows the popup has finished appearing.
            Assert.Equal(1f, Scene.PopupsPanel.GetChild(0).GetComponent<CanvasGroup>().alpha);
            Assert.Equal(CursorLockMode.None, Cursor.lockState);
            Assert.False(closed);

            Scene.Act("click HUD/Popups/Popup(Clone)/CloseButton");
            Run(0.1f);

            Assert.True(closed);
            Assert.Equal("none", GameScene.Shown(Scene.PopupsPanel));
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        }

        [Fact]
        public void SubtitleShowsItsLineUntilItsTimeIsOver()
        {
            SubtitlesUI line = Scene.NewSubtitlePrefab("Open the office computer", 4f);

            ServiceLocator.Get<ISubtitlesManager>().ShowSubtitle(line);
            // A 4 s subtitle is still shown at 3.9 s and gone at 4.1 s.
            Run(3.9f);
            Assert.Equal("Open the office computer", GameScene.Shown(Scene.SubtitlesPanel));
            Run(0.2f);

            Assert.Equal("none", GameScene.Shown(Scene.SubtitlesPanel));
        }
    }
}
