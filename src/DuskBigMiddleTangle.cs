/*
 * Drives the middle tangle through two destructions, keeping shared state in firstDestruction,
 * hasBeenCalled and the inherited numberOfChilds. The first time all children are gone, PhaseOne
 * turns the children back into triggers, replays the small animations, resets the child count to
 * three and turns yellow 1.1 s later. The second time, it waits 12.3 s, reports index 1 to the
 * checkpoint script and re-enables itself. CheckPointEnable takes the same re-enable path with no
 * wait. When the tangle is finally destroyed, it asks the spell controller to enable the final
 * tangle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


//scripts for last mid platform boss
public class DuskBigMiddleTangle : BigTangle {

	[SerializeField]
	private DuskBossSpellController spellControllerScript;

	[SerializeField]
	private DuskBossCheckPoint checkPointScript;

	private bool hasBeenCalled;

	public bool firstDestruction = true;

    [SerializeField]
    private List<GameObject> childList = new List<GameObject>();

    [SerializeField]
    private List<RotateObject> rotateObjectScriptList = new List<RotateObject>();

    [SerializeField]
    private List<tk2dAnimatedSprite> smallAnimList = new List<tk2dAnimatedSprite>();

    [SerializeField]
    private List<Renderer> glowEffectRendererList = new List<Renderer>();


    [SerializeField]
    private List<Renderer> setMaterialList = new List<Renderer>();



	
	protected override void AllChildsDestroyed(){
		// firstDestruction is cleared inside PhaseOne, so this branch is taken once and every
		// later call goes to the delayed phase-two routine.
		if(firstDestruction)
			PhaseOne ();
		else
			StartCoroutine ("EnablePhaseTwoSoon");

	}



	public void PhaseOne(){

		for (int a = 0; a < childList.Count; a++) {
		
			// Each entry in childList needs a collider and an ActivateObjectSmallTangle component,
			// or these lines throw.
			childList[a].collider.enabled = true;
			childList[a].collider.isTrigger = true;
            childList[a].GetComponent<ActivateObjectSmallTangle>().SetParent(gameObject.GetComponent<DuskBigMiddleTangle>());
		}
        


		for (int a = 0; a < smallAnimList.Count; a++) {

			smallAnimList[a].renderer.enabled = true;
			smallAnimList[a].Play();
		}



        // On the first call the rotators start. On later calls, which come from the checkpoint
        // restarting phase one, the rotators are left alone and the small animations are played
        // again.
        if (!hasBeenCalled)
        {
            for (int a = 0; a < rotateObjectScriptList.Count; a++)
            {
                rotateObjectScriptList[a].StartRotate();
            
            }
        }

        else
        {
            for (int a = 0; a < smallAnimList.Count; a++)
            {

                smallAnimList[a].renderer.enabled = true;
                smallAnimList[a].Play();
            }
        }
		hasBeenCalled = true;
		// Arms the second phase: three children to count down, and the next AllChildsDestroyed
		// takes the delayed branch.
		numberOfChilds = 3;
		firstDestruction = false;

		rotationScript1.StopRotating ();
		rotationScript2.StopRotating ();

		// The tangle's own collider becomes solid while its children are active again.
		collider.isTrigger = false;

        StartCoroutine("StopRotateHack");

		// Invoke looks the method up by name, so renaming SetYellowMaterialTwo silently stops the
		// colour change.
		Invoke ("SetYellowMaterialTwo", 1.1f);
	}

	private void SetYellowMaterialTwo(){
		
		
		// The material is applied only if it was found. Glow renderers are null-checked one by
		// one, so entries that have been destroyed are skipped.
		if (yellowTangleMaterial != null) {
            for (int a = 0; a < setMaterialList.Count; a++)
            {
                setMaterialList[a].material = yellowTangleMaterial;
            }
		}
		
		for (int a = 0; a < glowEffectRendererList.Count;a++)
        {
            if (glowEffectRendererList[a] != null)
            {
                glowEffectRendererList[a].enabled = true;
            }
        }
	}

	//after second time destroyed
	public void PhaseTwo(){
		
	}


	private IEnumerator EnablePhaseTwoSoon(){
	
		yield return new WaitForSeconds(12.3f);

		// Index 1 sits between the 0 and 2 that the checkpoint trigger reports for the left and
		// right sides.
		checkPointScript.DestroyTangle (1);
		EnableFunc ();
		PhaseTwo ();
		

	}

	public void CheckPointEnable(){
		EnableFunc ();
		PhaseTwo ();
	}

    private IEnumerator StopRotateHack()
    {
        yield return new WaitForSeconds(4);
    }

	/// <summary>
	/// The base destruction runs first, and then the spell controller is told to enable the final
	/// tangle.
	/// </summary>
	protected override void DestroyTangle(){
		base.DestroyTangle ();
		spellControllerScript.EnableFinalTangle ();

	}




}
