/*
 * Five selectable languages; English is the zero value and so the enum default.
 */
using System;

namespace _Project.Scripts.Runtime.LocalizationSystem
{
  [Serializable]
  public enum LocalizationLanguage
  {
    English,
    Russian,
    Spanish,
    French,
    German
  }
}
