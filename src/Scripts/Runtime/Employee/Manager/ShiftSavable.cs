/*
 * Serializable save record of one work shift's id and its state flags.
 */
namespace _Project.Scripts.Runtime.Employee.Manager
{
  [System.Serializable]
  public struct ShiftSavable
  {
    public int id;
    public bool isActive;
    public bool isHiring;
    public bool isOnceEmployed;
    public bool isAutoWorking;
  }
}
