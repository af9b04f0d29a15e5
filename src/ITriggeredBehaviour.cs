/*
 * Base for components that other scripts start through activate; each subclass defines what
 * activation does.
 */
using UnityEngine;

public abstract class ITriggeredBehaviour : MonoBehaviour {

    protected bool activated = false;

    public abstract void activate();
}
