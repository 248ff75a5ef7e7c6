using System;
using UnityEngine;

namespace RenvaVo
{
    /// <summary>
    /// Inspector options for a DataIdReference field; they change nothing at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DataReferenceDetailsAttribute : PropertyAttribute
    {
        public bool HasAssetReference { get; set; }

        public bool HasIcon { get; set; }

        public bool HasLabel { get; set; }

        public bool HasNullElement { get; set; }
    }
}
