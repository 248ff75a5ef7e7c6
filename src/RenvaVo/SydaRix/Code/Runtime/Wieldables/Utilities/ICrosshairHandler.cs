/*
 * Exposes a settable crosshair index and a CrosshairChanged event that passes an int.
 */
using System;

namespace RenvaVo.SydaRix.Code.Runtime.Wieldables.Utilities
{
    public interface ICrosshairHandler 
    {
        int CrosshairIndex { get; set; }

        event Action<int> CrosshairChanged;
    }
}
