/*
 * Fills the collect-mode results on enable with the integrity text, the reward indicator and the
 * laboratory-points line.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIResultsCollect : UIResultsBase
{
    protected override void OnEnable()
    {
        base.OnEnable();
        setIntegrityText();
        pointsIndicator.SetActive(true);
        handleLabUnlockText();
    }
}
