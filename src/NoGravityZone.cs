/*
 * While objects with a tag in TagsAffected stay inside this trigger, their Rigidbody2D gravity
 * scale, linear drag and angular drag are replaced by the zone's values, and the originals come
 * back on exit. _history, keyed by instance ID, holds the originals and also marks an object as
 * already inside, so each body is saved and overridden once per visit. Saving must come before
 * setting, or the zone's own values would be stored as defaults; exit restores and removes the
 * entry, so the next visit saves afresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class NoGravityZone : MonoBehaviour
{
    [Header("Forces Inside Zone")]
    [Space(5)]
    public float LinarDrag;
    public float AngularDrag;
    public float GravityScale;

    /// <summary>
    /// Compared with Contains against the collider's tag, exactly and case-sensitively.
    /// </summary>
    public string[] TagsAffected = { "Room", "Furniture" };

    private Dictionary<int, NgzParams> _history;

    // Use this for initialization
    private void Start()
    {
        _history = new Dictionary<int, NgzParams>();
    }

    //read parameters when object enter trigger
    private void OnTriggerStay2D(Collider2D col)
    {
        // Stay fires every physics step, and this check keeps later steps from re-saving. Objects
        // without a Rigidbody2D never get an entry, so they pass every step, but both calls return
        // early.
        if (TagsAffected.Contains(col.tag) && (true != _history.ContainsKey(col.gameObject.GetInstanceID())))
        {
            // Unfortunately, we must read parameters in this method, because
            // in Start Rigidbody doesn't initialized properly
            SaveParameters(col.gameObject);
            SetParameters(col.gameObject, GravityScale, LinarDrag, AngularDrag);
        }
    }

    //set default parameters when object leave trigger
    private void OnTriggerExit2D(Collider2D col)
    {
        if (TagsAffected.Contains(col.tag))
        {
            LoadParameters(col.gameObject);
        }
    }

    //Set parameters from args
    private void SetParameters(GameObject obj, float gs, float ld, float ag)
    {
        Rigidbody2D rb = obj.GetComponent<Rigidbody2D>();
        if (rb == null)
        {
            return;
        }
        rb.gravityScale = gs;
        rb.drag = ld;
        rb.angularDrag = ag;
    }

    //Save parameters in dictionary
    private void SaveParameters(GameObject obj)
    {
        int id = obj.GetInstanceID();
        Rigidbody2D rb = obj.GetComponent<Rigidbody2D>();
        if (rb == null)
        {
            return;
        }
        NgzParams param = new NgzParams
        {
            DefaultAngularDrag = rb.angularDrag,
            DefaultLinearDrag = rb.drag,
            DefaultGravityScale = rb.gravityScale,
            objectName = rb.gameObject.name
        };
        // Dictionary.Add throws on a duplicate key; the ContainsKey check in OnTriggerStay2D keeps
        // a second Add from happening.
        _history.Add(id, param);
    }

    //Load parameters from dictionary and remove object
    private void LoadParameters(GameObject obj)
    {
        int id = obj.GetInstanceID();
        bool isExist = _history.ContainsKey(id);
        Rigidbody2D rb = obj.GetComponent<Rigidbody2D>();
        if (rb == null)
        {
            return;
        }

        // With no saved entry, for example a body that never got one, nothing is restored.
        if (isExist)
        {
            SetParameters(obj, _history[id].DefaultGravityScale, _history[id].DefaultLinearDrag,
                _history[id].DefaultAngularDrag);
            _history.Remove(id);
        }

    }
}

/// <summary>
/// Snapshot of a body's values from before it entered the zone.
/// </summary>
public class NgzParams
{
    public float DefaultAngularDrag { get; set; }
    public float DefaultLinearDrag { get; set; }

    public float DefaultGravityScale { get; set; }

    public string objectName { get; set; }
}
