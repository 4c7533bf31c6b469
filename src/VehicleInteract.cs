/*
 * Interacting sends "setlayer" with "incar" to the player object; lhandle and rhandle are exposed
 * for the scene to assign.
 */
using UnityEngine;

public class VehicleInteract : Interactable
{

    public Transform lhandle;
    public Transform rhandle;

    public override void Interact()
    {
        GameManager.GetPlayer().SendMessage("setlayer", "incar");
    }
    // Use this for initialization

    void Start()
    {

    }

    void Update()
    {

    }
}
