/*
 * Holds a list of colors set in the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _Project.Scripts.Runtime.Common.Utilites.Materials
{
    public class MaterialColorSender : MonoBehaviour
    {
        [SerializeField] private List<Color> _colors = new List<Color>();
    }
}
