/*
 * Builds the tutorial's quest chain and its supporting parts, and reports its state. BuildQuests
 * first takes the audio manager's instance and builds the HUD note prefab, because NewQuest hands
 * that prefab to every quest. It then makes the nine quests as children of a saveable manager and
 * gives some of them extra clips, subtitles, a trigger and items. Last it adds the tab locker and
 * the introduction trigger. QuestLine reads the note panel and the two computer tabs back as one
 * line.
 */
using System.Collections.Generic;
using _Project.Scripts.Runtime.Audio;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.Events;
using _Project.Scripts.Runtime.GUi.Quests;
using _Project.Scripts.Runtime.GUi.Subtitles;
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.LocalizationSystem;
using _Project.Scripts.Runtime.QuestSystem;
using _Project.Scripts.Runtime.QuestSystem.Quests;
using RenvaVo;
using RenvaVo.InventorySystem;
using RenvaVo.SaveSystem;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Host.SceneTools;

namespace Host
{
    /// <summary>
    /// The tutorial: the quests manager with the nine quests (their notes, voice clips and subtitles), saved with
    /// the game; the HUD's quest notes; the UI locker that hides the shop's tab button while the first ground is
    /// bought and the parking tab's button while the first order is made; the trigger around the player's spawn point whose event plays
    /// the introduction, which starts the quest chain, and then switches itself off.
    /// </summary>
    public sealed partial class GameScene
    {
        /// <summary>The item the fifth quest asks the player to take from the storage.</summary>
        public const int PaintItem = 105;

        public QuestsManager QuestsManager { get; private set; }

        public Transform QuestsPanel { get; private set; }

        private QuestUI _questNotePrefab;
        private AudioInstance _voicePrefab;

        private void BuildQuests()
        {
            // The quests that take extra clips share this one audio instance, taken from the
            // scene's AudioManager; a scene without an object named AudioManager fails here.
            _voicePrefab = (AudioInstance)Get(GameObject.Find("AudioManager").GetComponent<AudioManager>(), "_audioInstance");
            // Must run before NewQuest, which reads _questNotePrefab; if it ran later, every quest
            // would get a null prefab.
            BuildQuestNotes();

            GameObject manager = NewObject("QuestsManager");
            manager.AddComponent<SaveableObject>();
            QuestsManager = manager.AddComponent<QuestsManager>();
            Set(QuestsManager, "_playable", manager.AddComponent<AudioSource>());
            // Needs the office computer at World/Office/Computer, and that object must have a
            // collider.
            Set(QuestsManager, "_pcCollider", GameObject.Find("World/Office/Computer").GetComponent<Collider>());
            // The order of this list matters: the code below reaches quests by index, from
            // quests[2] for the third to quests[6] for the seventh.
            var quests = new List<Quest>
            {
                NewQuest<FirstQuest>(manager, "Open the office computer", "quest1_voice",
                    "Welcome to your parking lot! Go to the office and switch on the computer."),
                NewQuest<SecondQuest>(manager, "Buy the ground of area 1 on the parking tab", null, null),
                NewQuest<ThirdQuest>(manager, "Order paint in the shop", "quest3_voice",
                    "In the shop you order goods. Order some paint."),
                NewQuest<FourthQuest>(manager, "Open the storage doors and let the truck unload", null,
                    "Well done, the goods are in the storage."),
                NewQuest<FifthQuest>(manager, "Make a free parking bay", null,
                    "Paint the bays so that cars know where to park."),
                NewQuest<SixthQuest>(manager, "Let the car park and pay at the exit gate", null,
                    "Here comes your first customer!"),
                NewQuest<SeventhQuest>(manager, "Place three benches in the decor zone", "quest7_voice",
                    "Customers like a pleasant lot: place some benches."),
                NewQuest<EighthQuest>(manager, "Reach reputation level 2", "quest8_voice",
                    "A clean and pleasant lot raises your reputation."),
                NewQuest<NinthQuest>(manager, "Save up $10000", "quest9_voice",
                    "Now grow your business: save up ten thousand dollars.")
            };
            Set(QuestsManager, "_quests", quests);

            // Besides what NewQuest set, the third quest gets the shared audio instance, a truck
            // clip, and two more subtitle and clip pairs lasting 5 s and 6 s.
            var third = (ThirdQuest)quests[2];
            Set(third, "_audio", _voicePrefab);
            Set(third, "_sounds", new SoundData { Clip = Voice("quest3_truck_voice") });
            Set(third, "_secondSubtitles", NewSubtitlePrefab("The truck is on its way to the storage.", 5f));
            Set(third, "_secondSounds", new SoundData { Clip = Voice("quest3_doors_voice") });
            Set(third, "_thirdSubtitles", NewSubtitlePrefab("When it arrives, open the storage doors.", 6f));

            Set(quests[3], "_instance", _voicePrefab);
            Set(quests[3], "_clip", Voice("quest4_voice"));

            var fifth = (FifthQuest)quests[4];
            // Paint is set through its public field to PaintItem, item 105.
            fifth.Paint = new DataIdReference<ItemDefinition>(PaintItem);
            Set(fifth, "popupUISender", NewPopupSender("You have the paint: with it you mark the parking bays."));
            Set(fifth, "_instance", _voicePrefab);
            Set(fifth, "_clip", Voice("quest5_voice"));
            Set(fifth, "_secondClip", Voice("quest5_bay_voice"));
            Set(fifth, "_secondSubtitles", NewSubtitlePrefab("Great, a bay is free for the next car.", 5f));

            GameObject sixth = quests[5].gameObject;
            // The sixth quest's own object is moved to (-26, 1, -12) and gets a 6 × 2 × 6 trigger.
            // The trigger starts disabled and is handed over as _boxCollider.
            sixth.transform.position = new Vector3(-26f, 1f, -12f);
            var entrance = sixth.AddComponent<BoxCollider>();
            entrance.isTrigger = true;
            entrance.size = new Vector3(6f, 2f, 6f);
            entrance.enabled = false;
            Set(quests[5], "_boxCollider", entrance);
            Set(quests[5], "_instance", _voicePrefab);
            Set(quests[5], "_clip", Voice("quest6_voice"));

            // The seventh quest's decor item is buildable 202, which is the bench in
            // BuildItemDatabase's numbering and the only piece the decor zone accepts.
            AddTo(quests[6], "_decorItems", NewNested(typeof(SeventhQuest), "DecorItem", ("ItemDefinition", new DataIdReference<BuildableDefinition>(202))));

            // Both run after the quests exist. BuildIntroduction reads Player.transform, so the
            // player must already be built or this throws.
            BuildQuestLocker();
            BuildIntroduction();
        }

        /// <summary>The HUD's list of quest notes and the note prefab: its message, and a check shown when done.</summary>
        private void BuildQuestNotes()
        {
            // Needs an object named HUD. The vertical layout group stacks the notes, and it is
            // given to QuestsManagerUI as their parent.
            GameObject panel = NewObject("Quests", GameObject.Find("HUD").transform);
            QuestsPanel = panel.transform;
            Set(panel.AddComponent<QuestsManagerUI>(), "parent", panel.AddComponent<VerticalLayoutGroup>());

            GameObject note = HudPrefab("QuestNote", null);
            _questNotePrefab = note.AddComponent<QuestUI>();
            Set(_questNotePrefab, "canvasGroup", note.AddComponent<CanvasGroup>());
            Set(_questNotePrefab, "message", NewObject("Message", note.transform).AddComponent<TextMeshProUGUI>());
            GameObject check = NewObject("Check", note.transform);
            check.AddComponent<TextMeshProUGUI>().text = "(done)";
            Set(_questNotePrefab, "completedCheckView", check.AddComponent<View>());
            // The check starts inactive, so a new note shows its message without "(done)".
            check.SetActive(false);
        }

        /// <summary>A quest under the manager: its note (the same text in every language), its voice clip and its subtitle.</summary>
        private T NewQuest<T>(GameObject manager, string note, string voice, string subtitle) where T : Quest
        {
            // Each quest is a child object named after its type, for example FirstQuest.
            var quest = NewObject(typeof(T).Name, manager.transform).AddComponent<T>();
            var message = new LocalizationPicker();
            // Adds five entries, for languages 0 to 4, all holding the same note text.
            for (int language = 0; language < 5; language++)
            {
                message.Localizations.Add(new Localization { Language = (LocalizationLanguage)language, Text = note });
            }

            Set(quest, "_questMessage", message);
            Set(quest, "_uiSender", Set(new QuestUISender(), "prefab", _questNotePrefab));
            // A null subtitle or voice leaves that field unset; the second quest passes null for
            // both.
            if (subtitle != null)
            {
                Set(quest, "_subtitles", NewSubtitlePrefab(subtitle, 6f));
            }

            if (voice != null)
            {
                Set(quest, "_subtitle", Voice(voice));
            }

            return quest;
        }

        private static AudioClip Voice(string name)
        {
            // 3 × 44100 samples at 44100 Hz in one channel give a 3 s clip with the given name.
            return AudioClip.Create(name, 3 * 44100, 1, 44100, false);
        }

        /// <summary>
        /// The second quest (id 2) hides the shop's tab button until the ground is bought; the third (id 3) hides
        /// the parking tab's button until the order is made.
        /// </summary>
        private void BuildQuestLocker()
        {
            GameObject shop = ComputerScreen.transform.Find("Menu/Shop").gameObject;
            GameObject parking = ComputerScreen.transform.Find("Menu/Parking").gameObject;
            // Quest id 2 locks the shop button and quest id 3 locks the parking button.
            var events = new List<QuestUILockerEvent> { LockerEvent(2, shop), LockerEvent(3, parking) };
            Set(NewObject("QuestUILocker").AddComponent<QuestUILocker>(), "events", events);
        }

        /// <summary>
        /// Builds one lock for a quest id. The start event deactivates the given object and the
        /// finish event reactivates it.
        /// </summary>
        private static QuestUILockerEvent LockerEvent(int id, GameObject locked)
        {
            var start = new UnityEvent();
            start.AddPersistentCall(locked, nameof(GameObject.SetActive), false);
            var finish = new UnityEvent();
            finish.AddPersistentCall(locked, nameof(GameObject.SetActive), true);
            var lockerEvent = new QuestUILockerEvent();
            Set(lockerEvent, "Id", id);
            Set(lockerEvent, "OnStartQuest", start);
            Set(lockerEvent, "OnFinishQuest", finish);
            return lockerEvent;
        }

        /// <summary>The player starts inside this trigger: it plays the introduction once and switches itself off.</summary>
        private void BuildIntroduction()
        {
            GameObject trigger = NewObject("IntroTrigger", GameObject.Find("World").transform);
            // The trigger is centred 1 unit above the player's position, so its 3 × 2 × 3 box
            // spans y 0 to 2 around the spawn point. The player's capsule, centred 1 unit up,
            // therefore starts inside it.
            trigger.transform.position = Player.transform.position + Vector3.up;
            var box = trigger.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(3f, 2f, 3f);
            var onEnter = new UnityEvent();
            onEnter.AddPersistentCall(GameObject.Find("AudioManager").GetComponent<AudioManager>(), nameof(AudioManager.PlayIntroductionSound));
            // The second call deactivates the trigger's own object, so it cannot fire again after
            // the introduction sound has played.
            onEnter.AddPersistentCall(trigger, nameof(GameObject.SetActive), false);
            trigger.AddComponent<UnityEventTrigger>().Action = onEnter;
        }

        /// <summary>The quest notes shown, and the computer's tabs that the tutorial has locked.</summary>
        private string QuestLine()
        {
            string line = Shown(QuestsPanel);
            var locked = new List<string>();
            foreach (string tab in new[] { "Parking", "Shop" })
            {
                // A tab counts as locked when its button is inactive. For example, with both
                // hidden the line reads "<notes> | locked: parking, shop"; with none hidden it is
                // just the notes.
                if (!ComputerScreen.transform.Find("Menu/" + tab).gameObject.activeSelf)
                {
                    locked.Add(tab.ToLowerInvariant());
                }
            }

            return locked.Count == 0 ? line : line + " | locked: " + string.Join(", ", locked);
        }
    }
}
