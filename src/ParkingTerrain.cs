using UnityEngine;

/// <summary>
/// Has no behaviour of its own; both Unity messages are empty.
/// </summary>
public class ParkingTerrain : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
