/*
 * Chooses the title logo sprite from the device's system language when the scene starts.
 */
using UnityEngine;

public class GameTitle : MonoBehaviour 
{
    [SerializeField]
    private Sprite cnLogo;
    [SerializeField]
    private Sprite enLogo;
    [SerializeField]
    private Sprite jpLogo;

	void Start () 
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer> ();

        switch (Application.systemLanguage)
        {
        case SystemLanguage.Chinese:
            sr.sprite = cnLogo;
            break;
        case SystemLanguage.Japanese:
            sr.sprite = jpLogo;
            break;
        case SystemLanguage.English:
            sr.sprite = enLogo;
            break;
        // Chinese and Japanese get their own logos; every other language uses the English one.
        default:
            sr.sprite = enLogo;
            break;
        }
	}
}
