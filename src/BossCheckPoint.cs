/*
 * Base for boss checkpoints that records which of three tangles are gone as a number from 1 to 7
 * in GameInfo and, on load, replays that number to remove the same tangles. DestroyTangle sets a
 * flag and rewrites the number at once; the Tangle methods destroy the objects listed for a side
 * and then call the subclass hook. Above difficulty 1 the checkpoint object removes itself
 * instead.
 */
using UnityEngine;
using System.Collections.Generic;

// Superclass for all boss checkpoints
public abstract class BossCheckPoint : MonoBehaviour {
    
    [SerializeField]
	protected List<GameObject> TanglesLeftDestroyList = new List<GameObject>();
    [SerializeField]
	protected List<GameObject> TanglesMiddleDestroyList = new List<GameObject>();
    [SerializeField]
	protected List<GameObject> TanglesRightDestroyList = new List<GameObject>();
	
    /// <summary>
    /// Set only to true here; together they select the saved number in SetCheckPoint.
    /// </summary>
    protected bool leftDestroyed;
    protected bool middleDestroyed;
    protected bool rightDestroyed;

    protected void Start()
	{
		if( GameInfo.Instance.GameDifficulty > 1 )
		{
			Destroy( gameObject );
		}
		else
		{
			// Restore reads the number already stored in GameInfo; 0 or any value outside 1 to 7
			// leaves the scene as it is.
			GetCheckPoint();
		}
	}

    protected virtual void TangleLeft()
    {
        DestroyAllInList( ref TanglesLeftDestroyList );
        // The hook runs once per side passed through here, e.g. twice for checkpoint 4.
        PerformForAllTangles();
    }

    protected virtual void TangleMiddle() 
    {
        DestroyAllInList( ref TanglesMiddleDestroyList );
        PerformForAllTangles();
    }

    protected virtual void TangleRight() 
    {
        DestroyAllInList( ref TanglesRightDestroyList );
        PerformForAllTangles();
    }

    // Should only need to override this method, useful for perfoming interaction with other bosses
    protected abstract void PerformForAllTangles();

    /// <summary>
    /// Null entries are skipped, covering objects already destroyed; startPos lets a caller leave
    /// the first entries in place.
    /// </summary>
    protected void DestroyAllInList( ref List<GameObject> destroyList, int startPos = 0 ) 
    {
        for( int i = startPos; i < destroyList.Count; i++ )
        {
            if( destroyList[ i ] != null )
            {
                Destroy( destroyList[ i ] );
            }
        }
    }
    
    public void DestroyTangle( int i )
    {
        // Indices other than 0 to 2 change no flag but still rewrite the checkpoint.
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
        }

        SetCheckPoint();
    }
    
    protected virtual void SetCheckPoint()
    {
        // Mapping: left alone 1, middle alone 2, right alone 3, the pairs 4 to 6, all three 7;
        // with no flag set nothing is written and the old number stays.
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

    protected virtual void GetCheckPoint()
    {
        // Flags are set first, so the stored number passes through intermediate values, e.g. case
        // 4 writes 1 and then 4, before the side objects are destroyed and the hook runs.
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
                break;
            }
        }
    }
}
