/*
 * Plays one of two wind sounds at random for as long as the object lives, waiting 10 to 19 whole
 * seconds between plays.
 */
using UnityEngine;
using System.Collections;

public class EnvironmentSound : MonoBehaviour 
{
    public AudioSource windSE1;
    public AudioSource windSE2;

	void Start () 
    {
        StartCoroutine ("RepeatWindSound");
	}

    private IEnumerator RepeatWindSound()
    {
        while (true) 
        {
            // The int overload of `Random.Range` excludes its max, so type is 1 or 2 and the wait
            // is 10..19 seconds.
            int type = Random.Range (1, 3);

            if (type == 1) 
            {
                windSE1.Play ();
            }
            else 
            {
                windSE2.Play ();
            }

            yield return new WaitForSeconds (Random.Range (10, 20));
        }
    }
}
