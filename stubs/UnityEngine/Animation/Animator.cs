// Stand-in for the Unity engine: Animator, which holds its parameters and the state last played, and moves nothing.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private static readonly uint[] CrcTable = BuildCrcTable();

        [SerializeField] private RuntimeAnimatorController m_Controller;
        [NonSerialized] private readonly Dictionary<int, float> _floats = new Dictionary<int, float>();
        [NonSerialized] private readonly Dictionary<int, int> _integers = new Dictionary<int, int>();
        [NonSerialized] private readonly Dictionary<int, bool> _bools = new Dictionary<int, bool>();
        [NonSerialized] private int _stateHash;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => m_Controller;
            set => m_Controller = value;
        }

        /// <summary>The CRC-32 of the name, as Unity computes it.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc = CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }

            return unchecked((int)(crc ^ 0xFFFFFFFFu));
        }

        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);

        /// <summary>
        /// Any id is accepted and stored here, even with no controller. Unity checks the id against
        /// the controller's parameters and logs a warning for an unknown one.
        /// </summary>
        public void SetFloat(int id, float value) => _floats[id] = value;

        public float GetFloat(string name) => GetFloat(StringToHash(name));

        public float GetFloat(int id) => _floats.TryGetValue(id, out float value) ? value : 0f;

        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);

        public void SetInteger(int id, int value) => _integers[id] = value;

        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);

        public void SetBool(int id, bool value) => _bools[id] = value;

        public bool GetBool(string name) => GetBool(StringToHash(name));

        public bool GetBool(int id) => _bools.TryGetValue(id, out bool value) && value;

        /// <summary>A trigger stays set until ResetTrigger, as no transition consumes it here; GetBool reads it.</summary>
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));

        public void SetTrigger(int id) => _bools[id] = true;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        /// <summary>
        /// Layer and normalizedTime are ignored in this stub, which only records the hash; Unity's
        /// Play switches the state on the given layer and can start it part-way through.
        /// </summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            _stateHash = stateNameHash;
        }

        private static uint[] BuildCrcTable()
        {
            var table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }

                table[i] = c;
            }

            return table;
        }
    }
}
