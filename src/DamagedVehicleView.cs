/*
 * Keeps this view turned toward the main camera around the vertical axis only, updating through
 * UpdateManager while enabled.
 */
using _Project.Scripts.Runtime.GUi.Utilities;
using UnityEngine;
using UnityEngine.Events;

public class DamagedVehicleView : View
{
    private Transform _cameraTransform;

    private void OnEnable()
    {
        _cameraTransform = Camera.main.transform;
        UpdateManager.AddUpdate(OnUpdate);
    }

    private void OnDisable()
    {
        UpdateManager.RemoveUpdate(OnUpdate);
    }

    private void OnUpdate()
    {
        var targetDir = _cameraTransform.position;
        // Flattening the target to this object's height keeps the view upright instead of tilting
        // up or down at the camera.
        targetDir.y = transform.position.y;
        transform.LookAt(targetDir);
    }
}
