/*
 * Base class for selection screen buttons. On Awake it adds a disabled pulse animator, which runs
 * only while the button is selected; deselecting restores the default scale. The world and level
 * ids are recomputed from the hierarchy each time they are read.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SelectionScreenButtonBase : MonoBehaviour, ISelectHandler, IDeselectHandler{

    public bool highlighted { get; private set; }
    /// <summary>
    /// Index of the child under the root's "Worlds" object that contains this button's parent; for
    /// example, a button in the third world returns 2. It falls back to 0 when nothing matches, so
    /// world 0 and an unmatched button look the same.
    /// </summary>
    public int WorldId
    {
        get
        {
            Transform parent = transform.root.Find("Worlds");
            Transform doesMyWorldIsOnThisWorldTransform = this.transform.parent;

            for (int i = 0; i < parent.childCount; i++)
            {
                if (doesMyWorldIsOnThisWorldTransform.IsChildOf(parent.GetChild(i)))
                {
                    return i;
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// Position of this button among its siblings, counting from 0.
    /// </summary>
    public int LevelId
    {
        get
        {
            Transform parentTransform = transform.parent;

            for (int i = 0; i < parentTransform.childCount; i++)
            {
                if (transform == parentTransform.GetChild(i))
                {
                    return i;
                }                
            }
            return 0;
        }
    }

    public Action<bool, int> changedWorldAction;

    protected RectTransform rectTransform;
    protected Vector3 defaultScale;

    protected LevelSelectionButtonPreferences prefContainer;

    protected Button levelButton;
    protected Image buttonImage;

    RuntimeAnimatorController pulseAnim;
    Animator animator;


    /* the hierarchy always must have  all levels with equal amount of menus */

    protected virtual void Awake () 
    {
        // Needs LevelSelectionButtonPreferences on the hierarchy root; without it, this line
        // throws. The animator is added at runtime and starts disabled so it pulses only while
        // selected.
        prefContainer = transform.root.GetComponent<LevelSelectionButtonPreferences>();
        pulseAnim = prefContainer.buttonAnimation;

        animator = gameObject.AddComponent<Animator>();
        animator.runtimeAnimatorController = pulseAnim;
        animator.enabled = false;
	}

    protected virtual void Start()
    {
        buttonImage = GetComponent<Image>();
        levelButton = GetComponent<Button>();
    }

    protected virtual void OnEnable()
    {
        rectTransform = GetComponent<RectTransform>();

        // The scale is reset to 1 on every enable before being stored as the default, so a button
        // disabled mid-pulse comes back at normal size.
        rectTransform.localScale = new Vector3(1, 1, 1);
        defaultScale = rectTransform.localScale;
    }
    protected virtual void OnDisable()
    {

    }

    public virtual void OnSelect(BaseEventData eventData)
    {
        highlighted = true;

        animator.enabled = true;
    }
    public virtual void OnDeselect(BaseEventData eventData)
    {
        onDeselectBehaviour();
    }

    protected virtual void Update ()
    {

    }

    protected void onDeselectBehaviour()
    {
        highlighted = false;
        animator.enabled = false;

        // Fetches the RectTransform here in case OnEnable has not run yet.
        if (rectTransform == null) rectTransform = GetComponent<RectTransform>();
        rectTransform.localScale = defaultScale;
    }
}
