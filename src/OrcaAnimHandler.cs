/*
 * Plays the orca's swim or jump state once at Start, chosen by animType; changing animType later
 * has no effect, and Update does nothing.
 */
using UnityEngine;

public class OrcaAnimHandler : MonoBehaviour
{
    private Animator orcaAnim;

    public OrcaAnimType animType = OrcaAnimType.OrcaSwim;
    public enum OrcaAnimType
    {
        OrcaSwim = 1,
        OrcaJump
    }
    
    void Start()
    {
        orcaAnim = GetComponent<Animator>();

        switch (animType)
        {
            case OrcaAnimType.OrcaJump:
                orcaAnim.Play("OrcaJump");
                break;
            case OrcaAnimType.OrcaSwim:
                orcaAnim.Play("OrcaSwim");
                break;
        }
    }

    void Update()
    {
        
    }
}
