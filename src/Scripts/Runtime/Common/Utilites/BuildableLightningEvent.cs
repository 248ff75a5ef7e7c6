/*
 * Toggles a placed buildable's light and its material slots with the sky manager's day/night
 * cycle. OnPlace subscribes to the night and day events, then sets the current state from IsNight.
 * OnDestroy removes both subscriptions.
 */
using System.Collections.Generic;
using _Project.Scripts.Runtime.Building.Buildables;
using UnityEngine;

namespace _Project.Scripts.Runtime.Common.Utilites {
	public class BuildableLightningEvent : MonoBehaviour, IBuildablePlace {
		private static readonly int EmissionColor = Shader.PropertyToID( "_EmissionColor" );

		[SerializeField] private Light _light;
		[SerializeField] private List<MeshMaterialReference> _materialReferences;

		private Color _emissionColor;

		public void OnPlace() {
			EnviroSkyMgr.instance.OnNightTime += OnEnableLight;
			EnviroSkyMgr.instance.OnDayTime += OnDisableLight;
			_emissionColor = _light.color;
			// The events only handle later day/night changes, so this sets the state for the time
			// of day at placement.
			if ( EnviroSkyMgr.instance.IsNight() ) {
				_light.enabled = true;
				_materialReferences.ForEach(x => x.SetOn());
			} else {
				_light.enabled = false;
				_materialReferences.ForEach(x => x.SetOff());
			}
		}

		private void OnEnableLight() {
			_light.enabled = true;
			_materialReferences.ForEach(x => x.SetOn());
		}

		private void OnDisableLight() {
			_light.enabled = false;
			_materialReferences.ForEach(x => x.SetOff());
		}

		private void OnDestroy() {

			// If the sky manager is already gone, there is nothing to unsubscribe from, and
			// dereferencing it would throw.
			if ( EnviroSkyMgr.instance == null ) {
				return;
			}

			EnviroSkyMgr.instance.OnNightTime -= OnEnableLight;
			EnviroSkyMgr.instance.OnDayTime -= OnDisableLight;
			
		}
	}
}
