/*
 * Plays the step sources in turn, wrapping to the first after the last, and each call lowers the
 * volume for later steps by 1/stepsCount of full volume.
 */
using UnityEngine;

public class Footstep : MonoBehaviour {


    [SerializeField] AudioSource[] step;
    [SerializeField] int stepsCount;
    int stepIndex;
    float stepVolume;
    float volumeStep;

    void Start ()
	{
        stepIndex = 0;
        stepVolume = 1;
        volumeStep = 1f / stepsCount;
	}
	
	public void PlayFootstepSound()
    {
        step[stepIndex].volume = stepVolume;
        step[stepIndex].Play();
        stepIndex++;

        stepVolume -= volumeStep;
        if(stepIndex >= step.Length)
        {
            stepIndex = 0;
        }
    }
}
