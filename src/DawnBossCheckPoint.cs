/*
 * Checkpoint logic for a two-phase boss, separate from BossCheckPoint but built the same way:
 * three phase-one and three phase-two tangles map to saved numbers 1 to 7 and 8 to 14 in GameInfo.
 * Destroying tangles updates flags on the DawnSpellController, and once its three phase-one flags
 * are set phase two begins, which moves the spawn point and swaps active objects a single time. A
 * shared counter on KillBossDetector is reset to 3 on Start and lowered by each phase-two tangle.
 * On load a stored number is replayed to rebuild the same state.
 */
using UnityEngine;
using System.Collections.Generic;

public class DawnBossCheckPoint : MonoBehaviour 
{
	protected bool leftDestroyed;
	protected bool middleDestroyed;
	protected bool rightDestroyed;
	protected bool leftDestroyedPtwo;
	protected bool middleDestroyedPtwo;
	protected bool rightDestroyedPtwo;
	/// <summary>
	/// Set by DestroyTangle indices 3 to 5, by TangleRight when the controller's flags are
	/// complete, and by restore cases 7 to 14; nothing here clears it.
	/// </summary>
	protected bool isPhaseTwo;
	/// <summary>
	/// Guards PerformForAllTangles so the spawn move and object swaps happen once.
	/// </summary>
	private bool phaseTwoActivationPerformed = false;

    [SerializeField]
	private DawnSpellController spellControllerScript;
    [SerializeField]
	private Transform spawnCube;
    [SerializeField]
	protected List<GameObject> TanglesLeftDestroyList = new List<GameObject>();
    [SerializeField]
	protected List<GameObject> TanglesMiddleDestroyList = new List<GameObject>();
    [SerializeField]
	protected List<GameObject> TanglesRightDestroyList = new List<GameObject>();
    [SerializeField]
	protected List<GameObject> TanglesLeftDestroyListPtwo = new List<GameObject>();
    [SerializeField]
	protected List<GameObject> TanglesMiddleDestroyListPtwo = new List<GameObject>();
    [SerializeField]
	protected List<GameObject> TanglesRightDestroyListPtwo = new List<GameObject>();
    [SerializeField]
	protected List<GameObject> phaseTwoActivationList = new List<GameObject>();
    [SerializeField]
	protected List<GameObject> phaseTwoDeactivationList = new List<GameObject>();


	
	void Start()
	{
		// Reset before the difficulty check, so the counter starts at 3 even when this object
		// removes itself.
		KillBossDetector.phaseTwoTanglesLeft = 3;
		if( GameInfo.Instance.GameDifficulty > 1 )
		{
			Destroy( gameObject );
		}
		else if(GameInfo.Instance.CheckPointNumber != 0)
		{
			// A stored 0 means no tangle was saved, so the restore is skipped.
			GetCheckPoint();
		}

	}
	
	protected virtual void TangleLeft()
	{
		DestroyAllInList( ref TanglesLeftDestroyList );
		PerformForAllTangles();

		//Left tangle is part of spell condition for phase two
		if( spellControllerScript != null ) 
		{
			// Controller flags are separate from this script's own flags; the ones on the
			// controller decide when phase two starts in TangleRight.
			spellControllerScript.leftDestroyed = true;
		}
	}
	
	protected virtual void TangleMiddle() 
	{
		DestroyAllInList( ref TanglesMiddleDestroyList );
		PerformForAllTangles();

		//Middle tangle is part of spell condition for phase two
		if( spellControllerScript != null ) 
		{
			spellControllerScript.middleDestroyed = true;
		}
	}
	
	protected virtual void TangleRight() 
	{
		//Right tangle is last part of spell condition for phase two
		if(spellControllerScript != null)
		{
			spellControllerScript.rightDestroyed = true;
		}

		//Preform phase two activation, which happens only when previous three tangles are destroyed
		if( spellControllerScript != null && spellControllerScript.leftDestroyed && spellControllerScript.middleDestroyed && spellControllerScript.rightDestroyed )
		{
			spellControllerScript.phaseTwoActive = true;
			isPhaseTwo = true;
		}

		// Phase two is decided before the hook runs, so the PerformForAllTangles call below
		// already performs the activation when this completes the third side.
		DestroyAllInList( ref TanglesRightDestroyList );
		PerformForAllTangles();
	}

	protected virtual void TangleLeftPtwo()
	{
		DestroyAllInList( ref TanglesLeftDestroyListPtwo );
		PerformForAllTangles();
		// Each phase-two tangle lowers the shared counter by one, e.g. restoring checkpoint 14
		// takes it from 3 to 0.
		KillBossDetector.phaseTwoTanglesLeft--;

		//Activate spell condition for phase two
		if( spellControllerScript != null )
		{
			// Any phase-two tangle turns phaseTwoActive on again, so restoring one of 8 to 14
			// leaves it set even if TangleRight did not.
			spellControllerScript.phaseTwoActive = true;
		}
	}
	
	protected virtual void TangleMiddlePtwo() 
	{
		DestroyAllInList( ref TanglesMiddleDestroyListPtwo );
		PerformForAllTangles();
		KillBossDetector.phaseTwoTanglesLeft--;

		//Activate spell condition for phase two
		if( spellControllerScript != null )
		{
			spellControllerScript.phaseTwoActive = true;
		}
	}
	
	protected virtual void TangleRightPtwo() 
	{
		DestroyAllInList( ref TanglesRightDestroyListPtwo );
		PerformForAllTangles();
		KillBossDetector.phaseTwoTanglesLeft--;

		//Activate spell condition for phase two
		if( spellControllerScript != null )
		{
			spellControllerScript.phaseTwoActive = true;
		}
	}

	public void PerformForAllTangles()
	{
		//Preform activation for phase two (only if triggered)
		if( isPhaseTwo && !phaseTwoActivationPerformed )
		{
			// Spawn point rises 3 units on Y only the first time; later calls do nothing.
			spawnCube.position += new Vector3( 0, 3, 0 );
			phaseTwoActivationPerformed = true;

			// Null entries are skipped in both lists.
			for( int i = 0; i < phaseTwoActivationList.Count; i++ )
			{
				if( phaseTwoActivationList[ i ] != null )
				{
					phaseTwoActivationList[ i ].SetActive( true );
				}
			}

			for( int i = 0; i < phaseTwoDeactivationList.Count; i++ )
			{
				if( phaseTwoDeactivationList[ i ] != null )
				{
					phaseTwoDeactivationList[ i ].SetActive( false );
				}
			}
		}
	}

	public void DestroyAllInList( ref List<GameObject> destroyList ) 
	{
		for( int i = 0; i < destroyList.Count; i++ )
		{
			Destroy( destroyList[ i ] );
		}
	}
	
	public void DestroyTangle( int i )
	{
		// 0 to 2 are phase-one sides, 3 to 5 the phase-two sides, which also switch the saved
		// numbering to 8 to 14; other values only rewrite the checkpoint.
		switch( i )
		{
		case 0:
		{
			leftDestroyed = true;
			break;
		}
			
		case 1:
		{
			middleDestroyed = true;
			break;
		}
			
		case 2:
		{
			rightDestroyed = true;
			break;
		}
		
		case 3:
		{
			leftDestroyedPtwo = true;
			isPhaseTwo = true;
			break;
		}
		
		case 4:
		{
			middleDestroyedPtwo = true;
			isPhaseTwo = true;
			break;
		}
		
		case 5:
		{
			rightDestroyedPtwo = true;
			isPhaseTwo = true;
			break;
		}
		}
		
		SetCheckPoint();
	}
	
	//Sets checkpoints
	public void SetCheckPoint()
	{
		if( isPhaseTwo )
		{
			// Inside phase two, 7 is stored only while no phase-one flag is set; the others add 7
			// to the phase-one mapping, e.g. left and right gives 12. If phase-one flags are set
			// but no phase-two flag, nothing matches and the number stays as is.
			if( !leftDestroyed && !middleDestroyed && !rightDestroyed )
			{
				GameInfo.Instance.CheckPointNumber = 7;
			}
			else if( leftDestroyedPtwo && !middleDestroyedPtwo && !rightDestroyedPtwo )
			{
				GameInfo.Instance.CheckPointNumber = 8;
			}
			else if( !leftDestroyedPtwo && middleDestroyedPtwo && !rightDestroyedPtwo )
			{
				GameInfo.Instance.CheckPointNumber = 9;
			}
			else if( !leftDestroyedPtwo && !middleDestroyedPtwo && rightDestroyedPtwo )
			{
				GameInfo.Instance.CheckPointNumber = 10;
			}
			else if( leftDestroyedPtwo && middleDestroyedPtwo && !rightDestroyedPtwo )
			{
				GameInfo.Instance.CheckPointNumber = 11;
			}
			else if( leftDestroyedPtwo && !middleDestroyedPtwo && rightDestroyedPtwo )
			{
				GameInfo.Instance.CheckPointNumber = 12;
			}
			else if( !leftDestroyedPtwo && middleDestroyedPtwo && rightDestroyedPtwo )
			{
				GameInfo.Instance.CheckPointNumber = 13;
			}
			else if( leftDestroyedPtwo && middleDestroyedPtwo && rightDestroyedPtwo )
			{
				GameInfo.Instance.CheckPointNumber = 14;
			}
		}
		else
		{
			if( leftDestroyed && !middleDestroyed && !rightDestroyed )
			{
				GameInfo.Instance.CheckPointNumber = 1;
			}
			else if( !leftDestroyed && middleDestroyed && !rightDestroyed )
			{
				GameInfo.Instance.CheckPointNumber = 2;
			}
			else if( !leftDestroyed && !middleDestroyed && rightDestroyed )
			{
				GameInfo.Instance.CheckPointNumber = 3;
			}
			else if( leftDestroyed && middleDestroyed && !rightDestroyed )
			{
				GameInfo.Instance.CheckPointNumber = 4;
			}
			else if( leftDestroyed && !middleDestroyed && rightDestroyed )
			{
				GameInfo.Instance.CheckPointNumber = 5;
			}
			else if( !leftDestroyed && middleDestroyed && rightDestroyed )
			{
				GameInfo.Instance.CheckPointNumber = 6;
			}
			else if( leftDestroyed && middleDestroyed && rightDestroyed )
			{
				GameInfo.Instance.CheckPointNumber = 7;
			}
		}
	}

	//Gets checkpoint, sets tangles accordingly
	public void GetCheckPoint()
	{
		// Sides are flagged before the Tangle methods run and phase-two flags after them, so in a
		// fresh instance isPhaseTwo is still false while DestroyTangle with 0 to 2 writes 1, 4 and
		// 7.
		switch( GameInfo.Instance.CheckPointNumber )
		{
		case 1:
		{
			DestroyTangle( 0 );
			TangleLeft();
			break;
		}
		case 2:
		{
			DestroyTangle( 1 );
			TangleMiddle();
			break;
		}
		case 3:
		{
			DestroyTangle( 2 );
			TangleRight();
			break;
		}
		case 4:
		{
			DestroyTangle( 0 );
			DestroyTangle( 1 );
			TangleLeft();
			TangleMiddle();
			break;
		}
		case 5:
		{
			DestroyTangle( 0 );
			DestroyTangle( 2 );
			TangleLeft();
			TangleRight();
			break;
		}
		case 6:
		{
			DestroyTangle( 1 );
			DestroyTangle( 2 );
			TangleMiddle();
			TangleRight();
			break;
		}
		case 7:
		{
			DestroyTangle( 0 );
			DestroyTangle( 1 );
			DestroyTangle( 2 );
			TangleLeft();
			TangleMiddle();
			TangleRight();
			isPhaseTwo = true;
			// Only case 7 calls phaseTwoCheck; cases 8 to 14 rely on the phase-two Tangle methods
			// setting phaseTwoActive instead.
			spellControllerScript.phaseTwoCheck();
			break;
		}
		case 8:
		{
			DestroyTangle( 0 );
			DestroyTangle( 1 );
			DestroyTangle( 2 );
			TangleLeft();
			TangleMiddle();
			TangleRight();
			TangleLeftPtwo();
			isPhaseTwo = true;
			// Trace for 8: the three sides store 1, 4, then 7, TangleLeftPtwo lowers the counter
			// to 2, and this call sets the left phase-two flag so SetCheckPoint stores 8 again.
			DestroyTangle( 3 );
			break;
		}
		case 9:
		{
			DestroyTangle( 0 );
			DestroyTangle( 1 );
			DestroyTangle( 2 );
			TangleLeft();
			TangleMiddle();
			TangleRight();
			TangleMiddlePtwo();
			isPhaseTwo = true;
			DestroyTangle( 4 );
			break;
		}
		case 10:
		{
			DestroyTangle( 0 );
			DestroyTangle( 1 );
			DestroyTangle( 2 );
			TangleLeft();
			TangleMiddle();
			TangleRight();
			TangleRightPtwo();
			isPhaseTwo = true;
			DestroyTangle( 5 );
			break;
		}
		case 11:
		{
			DestroyTangle( 0 );
			DestroyTangle( 1 );
			DestroyTangle( 2 );
			TangleLeft();
			TangleMiddle();
			TangleRight();
			TangleLeftPtwo();
			TangleMiddlePtwo();
			isPhaseTwo = true;
			DestroyTangle( 3 );
			DestroyTangle( 4 );
			break;
		}
		case 12:
		{
			DestroyTangle( 0 );
			DestroyTangle( 1 );
			DestroyTangle( 2 );
			TangleLeft();
			TangleMiddle();
			TangleRight();
			TangleLeftPtwo();
			TangleRightPtwo();
			isPhaseTwo = true;
			DestroyTangle( 3 );
			DestroyTangle( 5 );
			break;
		}
		case 13:
		{
			DestroyTangle( 0 );
			DestroyTangle( 1 );
			DestroyTangle( 2 );
			TangleLeft();
			TangleMiddle();
			TangleRight();
			TangleMiddlePtwo();
			TangleRightPtwo();
			isPhaseTwo = true;
			DestroyTangle( 4 );
			DestroyTangle( 5 );
			break;
		}
		case 14:
		{
			DestroyTangle( 0 );
			DestroyTangle( 1 );
			DestroyTangle( 2 );
			TangleLeft();
			TangleMiddle();
			TangleRight();
			TangleLeftPtwo();
			TangleMiddlePtwo();
			TangleRightPtwo();
			isPhaseTwo = true;
			DestroyTangle( 3 );
			DestroyTangle( 4 );
			DestroyTangle( 5 );
			break;
		}
		}
	}
}
