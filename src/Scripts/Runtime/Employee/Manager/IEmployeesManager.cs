/*
 * Game service exposing employee data as a List, which callers can modify in place.
 */
using System.Collections.Generic;
using Template.Scripts.LocatorServices;

namespace _Project.Scripts.Runtime.Employee.Manager
{
    public interface IEmployeesManager : IGameService
    {
        List<EmployeeData> EmployeesData { get; }
    }
}
