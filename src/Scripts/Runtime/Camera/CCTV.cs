/*
 * Drives an in-world monitor that displays what an assigned camera sees. AddCamera activates the
 * monitor, creates a fresh render texture and switches the monitor on. RemoveCamera deactivates it
 * and drops the camera. Interacting toggles the monitor: when on, a coroutine briefly enables the
 * camera so it renders into the texture shown on the display material; when off, the display gets
 * the off material. Each switch plays a sound through the required AudioSource.
 */
using _Project.Scripts.Runtime.Interaction;
using RenvaVo;
using RenvaVo.SydaRix.Code.Runtime.Input;
using Unity.Collections;
using UnityEngine;

namespace _Project.Scripts.Runtime.Camera
{
    [RequireComponent(typeof(AudioSource))]
    public class CCTV : Interactable
    {
        /// <summary>
        /// The property ID is resolved once so that SetTexture does not look the name up by string
        /// on every call.
        /// </summary>
        private static readonly int MainTex = Shader.PropertyToID("_MainTex");
        [SerializeField] private int _id;

        [Space(7)] [Header("Renderers")][SerializeField] private MeshRenderer _display;

        [Header("Materials")][SerializeField] private Material _offMaterial;
        [SerializeField] private Material _renderMaterial;

        [Header("Sounds")] [SerializeField] private AudioClip _onSound;
        [SerializeField] private AudioClip _offSound;

        /// <summary>
        /// Shown in the Inspector for viewing only; TurnOn and TurnOff change it.
        /// </summary>
        [Space(7)] [ReadOnly] [SerializeField] private bool _isOn;

        [Space(7)] [SerializeField]
        private Vector2Int _renderTextureSize = new Vector2Int(512, 512);

        private AudioSource _audioSource;
        private UnityEngine.Camera _renderCamera;
        private RenderTexture _currentRender;

        #region Properties

        public int ID => _id;

        public bool IsOn => _isOn;

        #endregion

        public void AddCamera(UnityEngine.Camera renderCamera)
        {
            gameObject.SetActive(true);
            // The AudioSource is fetched only here, so TurnOn and TurnOff depend on AddCamera
            // having run first.
            _audioSource = GetComponent<AudioSource>();
            // A new texture is created each time a camera is added, with a 16-bit depth buffer, and
            // the previous one is released.
            if (_currentRender)
            {
                _currentRender.Release();
            }

            _currentRender = new RenderTexture(_renderTextureSize.x, _renderTextureSize.y, 16);
            _currentRender.Create();
            _renderCamera = renderCamera;
            TurnOn();
            return;
        }

        public void RemoveCamera()
        {
            // An inactive GameObject marks this monitor as free, because CameraManager picks the
            // first CCTV whose GameObject is not active.
            gameObject.SetActive(false);
            _renderCamera = null;
            return;
        }
        
        private void TurnOnOff()
        {
            if (!_isOn)
            {
                TurnOn();
            }
            else
            {
                TurnOff();
            }
        }

        private void TurnOff()
        {
            // If there is no off clip, the source plays whatever clip was last assigned to it.
            if (_offSound)
            {
                _audioSource.clip = _offSound;
            }

            _audioSource.Play();

            _isOn = false;
            _renderCamera.enabled = false;
            _display.material = _offMaterial;
        }

        private void TurnOn()
        {
            if (_onSound)
            {
                _audioSource.clip = _onSound;
            }

            _audioSource.Play();

            _isOn = true;
            StartCoroutine(EnableCamera());
        }

        /// <summary>
        /// Spreads the steps over frames: the camera is enabled, gets its target texture one frame
        /// later, and a frame after that the display material is swapped and bound to the texture.
        /// </summary>
        private System.Collections.IEnumerator EnableCamera()
        {
            _renderCamera.enabled = true;

            yield return null;
            _renderCamera.targetTexture = _currentRender;

            yield return null;
            // Reading Renderer.material returns this renderer's own material instance, so
            // SetTexture changes only this display.
            _display.material = _renderMaterial;
            _display.material.SetTexture(MainTex, _currentRender);

            // The camera ends disabled, so it stops rendering and the texture keeps the last image
            // drawn into it. The null check covers a camera that was destroyed or cleared by
            // RemoveCamera during the two waits.
            if (_renderCamera)
            {
                _renderCamera.enabled = false;
            }
        }

        public override void OnInteract(InteractionType interactionType, ICharacter character)
        {
            if (interactionType.IsInteract())
            {
                TurnOnOff();
            }
        }
    }
}
