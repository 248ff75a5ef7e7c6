using _Project.Scripts.Runtime.Common.Utilites;
using _Project.Scripts.Runtime.GUi.Notifications;
using _Project.Scripts.Runtime.GUi.Popups;
using _Project.Scripts.Runtime.GUi.Subtitles;
using _Project.Scripts.Runtime.GUi.TimeViuew;
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.LocalizationSystem;
using _Project.Scripts.Runtime.World;
using RenvaVo;
using RenvaVo.InputSystem;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneTools;

namespace Host
{
    /// <summary>
    /// The HUD's clock, toasts, popups, subtitles and screen fade, the time manager they read, and the prefabs
    /// that the game's callers hold for them (a toast, a popup, a subtitle line, and the UI building blocks).
    /// </summary>
    public sealed partial class GameScene
    {
        private Transform _hudPrefabs;
        private InputContextGroup _popupContext;

        public TextMeshProUGUI ClockText { get; private set; }

        public Transform NotificationsPanel { get; private set; }

        public Transform PopupsPanel { get; private set; }

        public Transform SubtitlesPanel { get; private set; }

        public Image FadeImage { get; private set; }

        private void BuildHudParts()
        {
            NewObject("TimeManager").AddComponent<TimeManager>();
            Transform hud = GameObject.Find("HUD").transform;
            GameObject prefabs = NewObject("HudPrefabs");
            prefabs.SetActive(false);
            _hudPrefabs = prefabs.transform;

            GameObject clock = NewObject("GameTime", hud);
            ClockText = clock.AddComponent<TextMeshProUGUI>();
            Set(clock.AddComponent<GameTimeViewer>(), "_timeText", ClockText);

            GameObject notifications = NewObject("Notifications", hud);
            NotificationsPanel = notifications.transform;
            var toastSound = new SoundPlayer();
            Set(toastSound, "_clips", new[] { AudioClip.Create("notification", 22050, 1, 44100, false) });
            var notificationsManager = notifications.AddComponent<NotificationsManager>();
            Set(notificationsManager, "_notificationSound", new SoundsPlayer { Player = toastSound, Source = notifications.AddComponent<AudioSource>() });
            Set(notificationsManager, "parent", notifications.AddComponent<VerticalLayoutGroup>());

            GameObject popups = NewObject("Popups", hud);
            PopupsPanel = popups.transform;
            popups.AddComponent<PopupManager>();
            _popupContext = ScriptableObject.CreateInstance<InputContextGroup>();
            _popupContext.name = "PopupContext";

            GameObject subtitles = NewObject("Subtitles", hud);
            SubtitlesPanel = subtitles.transform;
            Set(subtitles.AddComponent<SubtitlesManager>(), "_parent", subtitles.AddComponent<VerticalLayoutGroup>());

            GameObject fade = NewObject("Fade", hud);
            FadeImage = fade.AddComponent<Image>();
            FadeImage.color = new Color(0f, 0f, 0f, 0f);
            Set(fade.AddComponent<FadeManager>(), "_imageBackground", FadeImage);
        }

        /// <summary>The HUD's clock, the toasts, the open popup and the subtitle, as the player sees them.</summary>
        private IEnumerable<KeyValuePair<string, string>> HudLines()
        {
            yield return Line("clock", ClockText.text);
            yield return Line("toasts", Shown(NotificationsPanel));
            yield return Line("popup", Shown(PopupsPanel));
            yield return Line("subtitle", Shown(SubtitlesPanel));
        }

        /// <summary>The texts of a panel's shown items, in order, or "none"; a button's label is in brackets.</summary>
        public static string Shown(Transform panel)
        {
            var items = new List<string>();
            foreach (Transform item in panel)
            {
                if (!item || !item.gameObject.activeSelf)
                {
                    continue;
                }

                var texts = new List<string>();
                foreach (TextMeshProUGUI text in item.GetComponentsInChildren<TextMeshProUGUI>())
                {
                    texts.Add(text.GetComponentInParent<Button>() ? "[" + text.text + "]" : text.text);
                }

                items.Add(string.Join(" ", texts));
            }

            return items.Count == 0 ? "none" : string.Join(" | ", items);
        }

        /// <summary>A toast as a caller holds it: its sender, with a prefab whose text shows when no message is sent.</summary>
        public NotificationSender NewNotificationSender(string defaultText)
        {
            GameObject toast = HudPrefab("Notification", defaultText);
            var ui = toast.AddComponent<NotificationUI>();
            Set(ui, "_message", toast.GetComponentInChildren<TextMeshProUGUI>(true));
            Set(ui, "canvasGroup", toast.AddComponent<CanvasGroup>());
            return Set(new NotificationSender(), "prefab", ui);
        }

        /// <summary>A popup as a caller holds it: its sender, with a prefab that shows the text and an OK button.</summary>
        public PopupUISender NewPopupSender(string text)
        {
            GameObject popup = HudPrefab("Popup", text);
            var ui = popup.AddComponent<PopupUI>();
            Set(ui, "canvasGroup", popup.AddComponent<CanvasGroup>());
            Button close = HudButton(popup.transform, "CloseButton", "OK");
            close.onClick.AddPersistentCall(ui, nameof(PopupUI._Close));
            var sender = new PopupUISender();
            Set(sender, "popupPrefab", ui);
            Set(sender, "popupInputContext", _popupContext);
            return sender;
        }

        /// <summary>A subtitle line as a quest holds it: a prefab that stays for the given seconds.</summary>
        public SubtitlesUI NewSubtitlePrefab(string line, float seconds)
        {
            GameObject subtitle = HudPrefab("Subtitle", line);
            var ui = subtitle.AddComponent<SubtitlesUI>();
            Set(ui, "_subtitlesTime", seconds);
            Set(ui, "canvasGroup", subtitle.AddComponent<CanvasGroup>());
            return ui;
        }

        /// <summary>The amount stepper that the storage screen holds: the amount between a minus and a plus button.</summary>
        public Counter NewCounterPrefab()
        {
            GameObject counter = HudPrefab("Counter", "1");
            var ui = counter.AddComponent<Counter>();
            Set(ui, "amountText", counter.GetComponentInChildren<TextMeshProUGUI>(true));
            Set(ui, "minusButton", HudButton(counter.transform, "Minus", "-"));
            Set(ui, "plusButton", HudButton(counter.transform, "Plus", "+"));
            return ui;
        }

        /// <summary>A price as a shop row holds it: a "Price" text under the given parent.</summary>
        public static PriceText NewPriceText(Transform parent)
        {
            return Set(new PriceText(), "_priceText", NewObject("Price", parent).AddComponent<TextMeshProUGUI>());
        }

        /// <summary>A text that turns to the highlight colour when the storage screen flags it, as its weight text.</summary>
        public TextColorHighlight NewHighlightTextPrefab(string text, Color highlight)
        {
            GameObject label = NewObject("HighlightText", _hudPrefabs);
            label.AddComponent<TextMeshProUGUI>().text = text;
            return Set(label.AddComponent<TextColorHighlight>(), "highLightColor", highlight);
        }

        /// <summary>The loading screen: its text in the five languages, with dots added one by one.</summary>
        public LoadingScreenAnimation NewLoadingScreenPrefab()
        {
            GameObject screen = HudPrefab("LoadingScreen", "");
            var picker = new LocalizationPicker();
            string[] texts = { "Loading", "Загрузка", "Cargando", "Chargement", "Laden" };
            for (int i = 0; i < texts.Length; i++)
            {
                picker.Localizations.Add(new Localization { Language = (LocalizationLanguage)i, Text = texts[i] });
            }

            var animation = screen.AddComponent<LoadingScreenAnimation>();
            Set(animation, "_loadingText", screen.GetComponentInChildren<TextMeshProUGUI>(true));
            Set(animation, "_loadingScreenPicker", picker);
            return animation;
        }

        private GameObject HudPrefab(string name, string text, Transform parent = null)
        {
            GameObject prefab = NewObject(name, parent ? parent : _hudPrefabs);
            if (text != null)
            {
                NewObject("Text", prefab.transform).AddComponent<TextMeshProUGUI>().text = text;
            }

            return prefab;
        }

        private static Button HudButton(Transform parent, string name, string label)
        {
            GameObject button = NewObject(name, parent);
            NewObject("Label", button.transform).AddComponent<TextMeshProUGUI>().text = label;
            return button.AddComponent<Button>();
        }
    }
}
