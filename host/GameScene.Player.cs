/*
 * Builds the Escape input action and the player rig. An input manager gets the action; the player
 * object gets an eye-level camera pivot holding the main camera, a collider, a kinematic body, an
 * inventory and a wieldables holder. The Player component gets the pivot as its view, and the
 * module builders run last, once all of these parts exist.
 */
using RenvaVo;
using RenvaVo.InputSystem;
using RenvaVo.SydaRix.Code.Runtime.Inventory.Inventory;
using UnityEngine;
using UnityEngine.InputSystem;
using static Host.SceneTools;

namespace Host
{
    /// <summary>
    /// The player and its modules, and the input manager with the Escape action.
    /// </summary>
    public sealed partial class GameScene
    {
        public Player Player { get; private set; }

        public InputAction EscapeAction { get; private set; }

        private void BuildPlayer()
        {
            EscapeAction = new InputAction("Escape");
            Actions.Add("Escape", EscapeAction);
            Set(NewObject("InputManager").AddComponent<InputManager>(), "_escapeInput", InputActionReference.Create(EscapeAction));

            GameObject player = NewObject("Player");
            player.transform.position = new Vector3(0f, 0f, -5f);
            GameObject view = NewObject("Camera", player.transform);
            view.transform.localPosition = new Vector3(0f, 1.7f, 0f);
            GameObject mainCamera = NewObject("MainCamera", view.transform);
            mainCamera.tag = "MainCamera";
            mainCamera.AddComponent<Camera>();
            Player = player.AddComponent<Player>();
            player.AddComponent<CapsuleCollider>().center = Vector3.up;
            // Kinematic, so physics does not push the player, while its collider can still meet
            // triggers such as the introduction trigger placed around this spawn point.
            player.AddComponent<Rigidbody>().isKinematic = true;
            Set(Player, "_viewTransform", view.transform);
            player.AddComponent<CharacterInventory>();
            NewObject("Wieldables", player.transform).AddComponent<WieldablesController>();
            BuildOfficeModules();
            AddBuildingModules(player);
            AddPlayerModules(player);
        }
    }
}
