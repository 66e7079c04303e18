/*
 * Shows one GameObject of tutorialSteps at a time. StartTutorial activates the first step, and
 * NextStep and PreviousStep hide the current step and show its neighbor. Going past the last step,
 * or skipping, hides all steps and rewinds to 0.
 */
using UnityEngine;

public class ZALVITIATutorial : MonoBehaviour
{
	public GameObject[] tutorialSteps;

	public int currentStep = 0;

	public virtual void StartTutorial()
	{
		currentStep = 0;
		tutorialSteps[currentStep].SetActive(true);
	}//StartTutorial

	public virtual void PreviousStep()
	{
		tutorialSteps[currentStep].SetActive(false);
		// At step 0, the first step is hidden and then shown again, so it stays visible.
		if(currentStep > 0)
		{
			currentStep--;
		}
		tutorialSteps[currentStep].SetActive(true);	

	}//PreviousStep

	public virtual void NextStep()
	{
		tutorialSteps[currentStep].SetActive(false);
		currentStep++;

		if(currentStep >= tutorialSteps.Length)
		{
			EndTutorial();
			return;
		}

		tutorialSteps[currentStep].SetActive(true);		
	}//NextStep

	protected virtual void EndTutorial()
	{
		foreach(GameObject stepItem in tutorialSteps)
		{
			stepItem.SetActive(false);
		}//foreach		

		currentStep = 0;
	}//EndTutorial

	public void SkipTutorial()
	{
		EndTutorial();
	}
}//eoclass ZALVITIATutorial
