/*
 * Exposes the serialized EmployeeData list as a game service that the employee UI enumerates.
 */
using System.Collections.Generic;
using Template.Scripts.LocatorServices;
using UnityEngine;

namespace _Project.Scripts.Runtime.Employee.Manager
{
    public class EmployeesManager : MonoBehaviour, IEmployeesManager, IGameService
    {
       [field: SerializeField]  public List<EmployeeData> EmployeesData { get; private set;}
        

      
    }
}
