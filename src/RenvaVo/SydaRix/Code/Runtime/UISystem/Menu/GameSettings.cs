/*
 * Keeps the menu settings as integers in Unity's PlayerPrefs, one key per setting, and each getter
 * supplies its own default when its key has never been written. SettingsUI reads these values on
 * Awake and writes them back whenever one of its controls changes.
 */
using _Project.Scripts.Runtime.LocalizationSystem;
using UnityEngine;

namespace RenvaVo.SydaRix.Code.Runtime.UISystem.Menu
{
    public static class GameSettings
    {
        public static LocalizationLanguage GetCurrentLocalization()
        {
            // The stored int is cast without a range check, so a number outside the enum's members
            // still comes back as a LocalizationLanguage value.
            return (LocalizationLanguage)PlayerPrefs.GetInt("LOCALIZATION", 0);
        }

        public static void SetCurrentLocalization(int localization)
        {
            PlayerPrefs.SetInt("LOCALIZATION", localization);
        }

        public static int GetVSyncData()
        {
            return PlayerPrefs.GetInt("V_SYNC", 0);
        }

        public static void SetVSyncData(int data)
        {
            PlayerPrefs.SetInt("V_SYNC", data);
        }

        public static int GetQualityData()
        {
            // SettingsUI uses this default and the resolution default of 4 directly as indices
            // into QualitySettings.names and its resolution list.
            return PlayerPrefs.GetInt("Quality", 5);
        }

        public static void SetQualityData(int data)
        {
            PlayerPrefs.SetInt("Quality", data);
        }

        public static int GetResolutionData()
        {
            return PlayerPrefs.GetInt("Resolution", 4);
        }

        public static void SetResolutionData(int data)
        {
            PlayerPrefs.SetInt("Resolution", data);
        }
    }
}
