/*
 * Base for objects that respond to Interact, which each subclass defines.
 */
using UnityEngine;

public abstract class Interactable : MonoBehaviour {

    public abstract void Interact();
}
