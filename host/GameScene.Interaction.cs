/*
 * Builds the scene's look-and-interact setup and then drives it the way a player would.
 * AddInteractionModules creates the Interact and Collect input actions, stores them in Actions by
 * name, and gives them to an InteractionHandler under the player together with the highlight
 * effect. BuildInteraction adds the look-at detector to that handler's object, makes the sleeping
 * bag hoverable, and builds the prompts and info cards, so it must run after
 * AddInteractionModules. Look, Walk and Use move the player and advance EngineLoop frames.
 * InteractionLines reads the hovered object, the prompts and the cards back as text.
 */
using System.Collections.Generic;
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.Building.Controllers;
using _Project.Scripts.Runtime.GUi;
using _Project.Scripts.Runtime.GUi.Utilities;
using _Project.Scripts.Runtime.Interaction;
using _Project.Scripts.Runtime.Interaction.GUI;
using _Project.Scripts.Runtime.ParkingSystem;
using _Project.Scripts.Runtime.Workstations;
using RenvaVo;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using static Host.SceneTools;
using InteractionType = RenvaVo.SydaRix.Code.Runtime.Input.InteractionType;

namespace Host
{
    /// <summary>
    /// What the player looks at: the interaction handler with the interact and collect inputs, the highlight of the
    /// hovered object and its prompts on the HUD, and the look-at info cards of the bays and the vending machines.
    /// </summary>
    public sealed partial class GameScene
    {
        /// <summary>
        /// Given to the handler as its reach. ReachDistance (1.5) is half of it, so Walk leaves the
        /// player horizontally well inside this range.
        /// </summary>
        public const float InteractionDistance = 3f;

        /// <summary>
        /// The look-at detector's ray length. It is much longer than the interaction reach, so info
        /// cards can show from 20 units away while interaction still needs 3.
        /// </summary>
        public const float InfoDistance = 20f;

        /// <summary>How far from an object the player stops when walking up to it.</summary>
        public const float ReachDistance = 1.5f;

        /// <summary>
        /// The interaction mask clears this layer and the detector's mask keeps only this layer, so
        /// the two rays never hit each other's colliders.
        /// </summary>
        public static readonly int DisplayInfoLayer = LayerMask.NameToLayer("DisplayInfo");

        /// <summary>
        /// Kept so that LookingAtLine can compare a renderer's sharedMaterial with it by reference
        /// and tell whether the highlight is on.
        /// </summary>
        public Material HighlightMaterial { get; private set; }

        /// <summary>
        /// Every MaterialEffect that MakeHoverable builds gets this as its default effect.
        /// </summary>
        public MaterialEffectInfo Highlight { get; private set; }

        /// <summary>
        /// PromptLine reads this prompt's private _name, _description and _progression fields
        /// through Get.
        /// </summary>
        public InteractableInfoDisplayer InteractPrompt { get; private set; }

        public InteractableInfoDisplayer CollectPrompt { get; private set; }

        /// <summary>
        /// This is the card's "View" child, not its root; it starts inactive, and InfoCardLine
        /// checks only its activeSelf.
        /// </summary>
        public GameObject BayCard { get; private set; }

        public GameObject VendingCard { get; private set; }

        /// <summary>The interaction handler and the look-at detector, with the interact and collect inputs.</summary>
        private void AddInteractionModules(GameObject player)
        {
            // The action names become the keys in Actions. Use looks keys up with type.ToString(),
            // so they must match the InteractionType member names.
            var interact = new InputAction("Interact");
            var collect = new InputAction("Collect");
            Actions.Add("Interact", interact);
            Actions.Add("Collect", collect);
            // BuildInteraction later finds this handler with GetComponentInChildren(true) and puts
            // the detector on the same object.
            var handler = NewObject("Interaction", player.transform).AddComponent<InteractionHandler>();
            Set(handler, "_interactInput", InputActionReference.Create(interact));
            Set(handler, "_collectInput", InputActionReference.Create(collect));
            Set(handler, "_interactionDistance", InteractionDistance);
            // Keeps every default raycast layer except DisplayInfo; for example, if DisplayInfo
            // were layer 8, bit 256 is cleared.
            Set(handler, "_interactionMask", (LayerMask)(Physics.DefaultRaycastLayers & ~(1 << DisplayInfoLayer)));

            // A single material instance, so that the highlighted state can be recognised by
            // reference equality.
            HighlightMaterial = new Material(Shader.Find("Highlight")) { name = "Highlight" };
            Highlight = ScriptableObject.CreateInstance<MaterialEffectInfo>();
            Highlight.name = "Highlight";
            Set(Highlight, "_material", HighlightMaterial);
        }

        private void BuildInteraction()
        {
            // Relies on AddInteractionModules having already put the handler under the player.
            var detector = Player.GetComponentInChildren<InteractionHandler>(true).gameObject.AddComponent<DisplayInfoDetector>();
            Set(detector, "_view", Player.ViewTransform);
            Set(detector, "_rayCastDistance", InfoDistance);
            // Only the DisplayInfo bit is set, so the detector finds only the trigger boxes made
            // by AddInfoCollider.
            Set(detector, "_layerMasks", (LayerMask)(1 << DisplayInfoLayer));

            GameObject bag = GameObject.Find("World/SleepingBag");
            MakeHoverable(bag, bag.GetComponent<SleepingBag>());
            BuildPrompts();
            BuildInfoCards();
        }

        /// <summary>A mesh with its own material that the highlight replaces while the player looks at it.</summary>
        public void MakeHoverable(GameObject target, params Interactable[] interactables)
        {
            // Each target gets its own new Standard material named after it. Its sharedMaterial
            // differs from HighlightMaterial until the effect swaps it in.
            var renderer = target.AddComponent<MeshRenderer>();
            renderer.sharedMaterial = new Material(Shader.Find("Standard")) { name = target.name };
            var effect = target.AddComponent<MaterialEffect>();
            Set(effect, "_defaultEffect", Highlight);
            Set(effect, "_renderers", new Renderer[] { renderer });
            var hoverable = target.AddComponent<Hoverable>();
            Set(hoverable, "m_MaterialEffect", effect);
            // The params array is copied into a new list. Called with no interactables, the
            // hoverable gets an empty list.
            Set(hoverable, "_interactable", new List<Interactable>(interactables));
        }

        /// <summary>
        /// Use reads holdDuration back through GetHoldDuration. A 0 means a plain press, as the
        /// computer's interaction uses.
        /// </summary>
        public static InteractionData NewInteractionData(InteractionType type, string title, float holdDuration)
        {
            var data = new InteractionData();
            Set(data, "_interactionType", type);
            Set(data, "_interactTitle", title);
            Set(data, "_holdDuration", holdDuration);
            return data;
        }

        private void BuildPrompts()
        {
            GameObject prompts = NewObject("InteractionPrompt", GameObject.Find("HUD").transform);
            InteractPrompt = Prompt<InteractInfoUI>(prompts.transform, "Interact");
            CollectPrompt = Prompt<CollectInfoUI>(prompts.transform, "Collect");
            // The display UI gets both displayers in the order Interact, then Collect.
            Set(prompts.AddComponent<InteractableInfoDisplayUI>(), "_displayers", new List<InteractableInfoDisplayer> { InteractPrompt, CollectPrompt });
        }

        private static T Prompt<T>(Transform parent, string name) where T : InteractableInfoDisplayer
        {
            GameObject panel = NewObject(name, parent);
            var prompt = panel.AddComponent<T>();
            Set(prompt, "canvasGroup", panel.AddComponent<CanvasGroup>());
            Set(prompt, "_name", NewObject("Name", panel.transform).AddComponent<TextMeshProUGUI>());
            Set(prompt, "_description", NewObject("Description", panel.transform).AddComponent<TextMeshProUGUI>());
            Image progress = NewObject("Progress", panel.transform).AddComponent<Image>();
            // A filled image, so its fillAmount from 0 to 1 can show hold progress; PromptLine
            // prints it as a percentage.
            progress.type = Image.Type.Filled;
            Set(prompt, "_progression", progress);
            // Panels start hidden until their displayer shows them.
            panel.SetActive(false);
            return prompt;
        }

        private void BuildInfoCards()
        {
            Transform hud = GameObject.Find("HUD").transform;
            GameObject bayCard = NewObject("ParkingLotInfo", hud);
            BayCard = NewObject("View", bayCard.transform);
            var bayGui = bayCard.AddComponent<ParkingLotInfoGUI>();
            // Each label becomes the name of a text object, and Texts prints that name before the
            // value. For example, a total text reading 50 prints "total 50".
            foreach (var (field, label) in new[] { ("_totalValue", "total"), ("_baseValue", "base"), ("_parkingStuffValue", "staff"), ("_decorValue", "decor") })
            {
                Set(bayGui, field, NewObject(label, BayCard.transform).AddComponent<TextMeshProUGUI>());
            }

            Set(bayGui, "_view", BayCard.AddComponent<View>());
            BayCard.SetActive(false);

            GameObject vendingCard = NewObject("VendingMachineInfo", hud);
            VendingCard = NewObject("View", vendingCard.transform);
            var vendingGui = vendingCard.AddComponent<VendingMachineInfoGUI>();
            foreach (var (field, label) in new[] { ("_name", "name"), ("_income", "income"), ("_supplies", "stock") })
            {
                Set(vendingGui, field, NewObject(label, VendingCard.transform).AddComponent<TextMeshProUGUI>());
            }

            Set(vendingGui, "_view", VendingCard.AddComponent<View>());
            VendingCard.SetActive(false);
        }

        /// <summary>The trigger box that the look-at detector finds on a bay or a vending machine.</summary>
        private static void AddInfoCollider(Transform owner, Vector3 size)
        {
            // Raised by half its height, so the box's bottom sits at the owner's origin. For
            // example, a size.y of 2 puts the centre at y 1 and the box spans 0 to 2.
            GameObject info = NewObject("InfoCollider", owner);
            info.layer = DisplayInfoLayer;
            info.transform.localPosition = new Vector3(0f, size.y / 2f, 0f);
            var box = info.AddComponent<BoxCollider>();
            box.size = size;
            box.isTrigger = true;
            info.AddComponent<DisplayInfoCollider>();
        }

        /// <summary>Turns the player toward the object (the centre of its collider when it has one), then a frame passes.</summary>
        public void Look(string path)
        {
            // Aim picks the collider's bounds centre if there is one, otherwise the transform
            // position.
            Vector3 target = Aim(GameObject.Find(path));
            Transform view = Player.ViewTransform;
            Vector3 direction = target - view.position;
            var flat = new Vector3(direction.x, 0f, direction.z);
            // The body turns only when the horizontal offset is over 0.01 units (squared 0.0001).
            // Straight above or below, a flat zero vector would give no heading, so the body keeps
            // its yaw while the view still pitches.
            if (flat.sqrMagnitude > 0.0001f)
            {
                Player.transform.rotation = Quaternion.LookRotation(flat);
            }

            view.rotation = Quaternion.LookRotation(direction);
            // One frame of 1/30 s lets the handler and the detector see the new aim.
            EngineLoop.Frame(1f / 30f);
        }

        /// <summary>Walks the player up to the object, to stand within reach of it, and looks at it.</summary>
        public void Walk(string path)
        {
            Vector3 target = Aim(GameObject.Find(path));
            Vector3 position = Player.transform.position;
            var flat = new Vector3(target.x - position.x, 0f, target.z - position.z);
            // Places the player 1.5 units from the target along the line back toward where the
            // player stood, keeping the player's height. For example, player at x 0, z 0 and
            // target at x 0, z 5 gives z 3.5. If the player starts directly over the target, the
            // normalized flat vector is zero and the player lands on it.
            Player.transform.position = new Vector3(target.x, position.y, target.z) - flat.normalized * ReachDistance;
            Look(path);
        }

        /// <summary>
        /// Walks up to the object and looks at it, then presses the key of the interaction (Interact or Collect) and
        /// keeps it down as long as the looked-at object's interaction asks.
        /// </summary>
        public void Use(string path, InteractionType type)
        {
            Walk(path);
            // An extra frame, so the hover info reflects the view set by Look before it is read.
            EngineLoop.Frame(1f / 30f);
            IHoverable hoverable = Player.GetModule<IInteractionHandler>().HoverInfo.Hoverable;
            // The hold is 0 when nothing is hovered or the hovered object has no interactable of
            // this type.
            float hold = hoverable != null && hoverable.TryGetInteractableByType(type, out IInteractable interactable) ? interactable.GetHoldDuration(type) : 0f;
            InputAction key = Actions[type.ToString()];
            key.Press();
            // Runs the hold plus two frames at 1/30 s. For example, a 0.5 s hold runs about 0.567
            // s before the key is released.
            EngineLoop.Run(hold + 2f / 30f, 1f / 30f);
            key.Release();
        }

        private static Vector3 Aim(GameObject target)
        {
            Collider collider = target.GetComponent<Collider>();
            return collider ? collider.bounds.center : target.transform.position;
        }

        private IEnumerable<KeyValuePair<string, string>> InteractionLines()
        {
            yield return Line("looking at", LookingAtLine());
            yield return Line("prompt", PromptLine());
            yield return Line("info card", InfoCardLine());
        }

        private string LookingAtLine()
        {
            // The hovered object is treated as a Component, so Unity's null check covers both
            // "nothing hovered" and a destroyed object.
            var hoverable = Player.GetModule<IInteractionHandler>().HoverInfo.Hoverable as Component;
            if (!hoverable)
            {
                return "nothing";
            }

            var renderer = hoverable.GetComponent<Renderer>();
            return hoverable.name + (renderer && renderer.sharedMaterial == HighlightMaterial ? " (highlighted)" : "");
        }

        private string PromptLine()
        {
            var shown = new List<string>();
            foreach (InteractableInfoDisplayer prompt in new[] { InteractPrompt, CollectPrompt })
            {
                // Only prompts whose IsActive is true are reported.
                if (prompt.IsActive)
                {
                    var progress = (Image)Get(prompt, "_progression");
                    string description = ((TextMeshProUGUI)Get(prompt, "_description")).text;
                    string text = prompt.name + ": " + ((TextMeshProUGUI)Get(prompt, "_name")).text + (string.IsNullOrEmpty(description) ? "" : " (" + description + ")");
                    // The percentage appears only once filling has begun; for example, 0.5 prints
                    // "50%".
                    shown.Add(progress.fillAmount > 0f ? text + " " + Mathf.RoundToInt(progress.fillAmount * 100f) + "%" : text);
                }
            }

            return shown.Count == 0 ? "none" : string.Join(" | ", shown);
        }

        private string InfoCardLine()
        {
            // The bay card is checked first, so if both cards are active only the bay is reported.
            if (BayCard.activeSelf)
            {
                return "bay: " + string.Join(" | ", Texts(BayCard));
            }

            return VendingCard.activeSelf ? "vending machine: " + string.Join(" | ", Texts(VendingCard)) : "none";
        }

        private static IEnumerable<string> Texts(GameObject view)
        {
            // Without the include-inactive flag, hidden texts are left out.
            foreach (TextMeshProUGUI text in view.GetComponentsInChildren<TextMeshProUGUI>())
            {
                yield return text.name + " " + text.text;
            }
        }
    }
}
