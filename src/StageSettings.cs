/*
 * Holds per-stage settings. Any width multiple above 1 marks a wide stage, and ToggleTutorialPanel
 * shows or hides the tutorial panel only when one is assigned.
 */
using UnityEngine;

public class StageSettings : MonoBehaviour
{
    [SerializeField]
    private GameObject tutorialPanel;

    [SerializeField]
    private float widthMultiple = 1.0f;

    public bool IsWideStage()
    {
        return this.widthMultiple > 1.0f;
    }

    public float GetWidthMultiple()
    {
        return this.widthMultiple;
    }

    public void ToggleTutorialPanel(bool flag)
    {
        if (this.tutorialPanel != null)
        {
            this.tutorialPanel.SetActive(flag);
        }
    }
}
