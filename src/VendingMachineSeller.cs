/*
 * On placement, wires the sibling VendingMachine's use event to play the seller's Work animation
 * trigger and makes the seller object visible.
 */
using _Project.Scripts.Runtime.Building.Buildables;
using _Project.Scripts.Runtime.Workstations;
using UnityEngine;

public class VendingMachineSeller : MonoBehaviour,IBuildablePlace
{
    [SerializeField] private GameObject _seller;

    private Animator _animator;

    private VendingMachine _vendingMachine;

    public void OnPlace()
    {
        // These lookups happen here, so OnStartWork relies on OnPlace having run first.
        _vendingMachine = GetComponent<VendingMachine>();
        _vendingMachine.OnUse += OnStartWork;
        _animator = _seller.GetComponent<Animator>();
        
        _seller.SetActive(true);
    }

    private void OnStartWork()
    {
        _animator.SetTrigger("Work");
    }
}
