/*
 * Steps through a click-driven tutorial: each left mouse press advances a counter and plays
 * animations or toggles objects in tutorialStuff for that step.
 */
using UnityEngine;

public class colorChangerTutorial : MonoBehaviour {

	/// <summary>
	/// Needs at least 13 entries, since the steps reach index 12, and entries whose animation is
	/// played need an Animation component.
	/// </summary>
	public GameObject[] tutorialStuff;

	public AnimationClip animationClip2;

	public AnimationClip fishAnimationClip2;

	int countter;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Input.GetMouseButtonDown(0)){
		
			countter++;
			
			// After the 14th click no case matches, so further clicks do nothing.
			switch(countter){
			
			case 1:
				tutorialStuff[0].animation.Play();
				tutorialStuff[1].animation.Play();
				tutorialStuff[2].SetActive(true);
				break;
				
			case 2:
				// Steps 2 and 6 replace the clip of entries 1 and 5 with animationClip2 before
				// replaying them, so those entries play a second animation.
				tutorialStuff[1].animation.clip = animationClip2;
				tutorialStuff[1].animation.Play();
				break;
				
			case 3:
				tutorialStuff[3].animation.Play();
				
				break;
			
			case 4:
				tutorialStuff[4].animation.Play();
				break;
				
			case 5:
				tutorialStuff[2].SetActive(false);
				tutorialStuff[5].animation.Play();
				
				tutorialStuff[6].SetActive(true);
				break;
			
			case 6:
				tutorialStuff[5].animation.clip = animationClip2;
				tutorialStuff[5].animation.Play();
				break;
				
			case 7:
				tutorialStuff[7].animation.Play();
			
				
				break;
			
			case 8:
				
				tutorialStuff[8].animation.Play();
				break;
				
			case 9:
				tutorialStuff[6].SetActive(false);
				tutorialStuff[9].animation.Play();	
				
				tutorialStuff[12].SetActive(true);
				break;
			
			case 10:
				// Steps 10 and 11 replay the animations of entries 3 and 4 from steps 3 and 4.
				tutorialStuff[3].animation.Play();
				break;
				
			case 11:
				tutorialStuff[4].animation.Play();
				
				break;
				
			case 12:
				tutorialStuff[0].animation.clip = fishAnimationClip2;
				tutorialStuff[0].animation.Play();
				
				break;
			
			case 13:
		
				tutorialStuff[0].SetActive(false);
				tutorialStuff[9].SetActive(false);
				
				tutorialStuff[10].SetActive(true);
				
				break;
				
			case 14:
				
				tutorialStuff[10].SetActive(false);
				tutorialStuff[11].SetActive(true);
				break;
			
			}
		}
	}
}
