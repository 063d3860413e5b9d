/*
 * Moves a boss along X through coroutine-driven states: following eases the boss toward whichever
 * of two destination points is currently chosen, and casting teleports the graphics to the
 * player's X, fires the black-hole particle effect and an area object, then returns to following.
 * Update re-picks the destination each frame, while SlowDownChangeState brakes before switching.
 */
using UnityEngine;
using System.Collections;
 
public class DawnBossMovement : MonoBehaviour
{
    [SerializeField]
    private float TELEOFFSET = 5;

    [SerializeField]
    private DawnSpellController spellController;

    private bool canChangeDirection = true;

    [SerializeField]
    private BlackHoleParticle partScript;

    [SerializeField]
    private Transform bossMinXMovementT;
    [SerializeField]
    private Transform bossMaxXMovementT;
    private Vector3 bossMinXMovementV;
    private Vector3 bossMaxXMovementV;
    [SerializeField]
    private float bossYPos = -35;
    [SerializeField]
    private GameObject bossGraphicsG;
    [SerializeField]
    private Transform bossGraphicsT;

    [SerializeField]
    private Transform destinationRight;
    [SerializeField]
    private Transform destinationLeft;
    private Transform currDestination;

    [SerializeField]
    private float startMaxSpeed = 3;
    [SerializeField]
    private float acceleration = 0.2f;
    [SerializeField]
    private float breakAcceleration = 0.03f;

	private bool justChangedDestination;
	
	private float maxSpeed;
	private float speed;
	private float velocity;
	
	[SerializeField]
	private float slowDownDistance = 5;
	[SerializeField]
	private float speedUpDistance = 20;

    [SerializeField]
    private GameObject standAloneGraphicsG;
    private Transform playerT;
    private Transform bossT;

    private bool hasExploded = false;


    [SerializeField]
    private float explosionAnticipationTime = 0.5f;
    [SerializeField]
    private float explosionTime = 3f;
    [SerializeField]
    private GameObject bigAoEG;

    /// <summary>
    /// Each state coroutine polls this field and stops once it changes.
    /// </summary>
    public State state;

    public enum State
    {
        FollowPlayer,
        CastingExplosion,
        AvoidPlayer,
        Idle
    }

    void Awake()
    {
        bossT = transform;
    }

    void Start()
    {
        currDestination = destinationLeft;
        
        bossMinXMovementV = bossMinXMovementT.position;
        bossMaxXMovementV = bossMaxXMovementT.position;
        playerT = Aaru.Instance.GetTransform();

        ChangeState( State.FollowPlayer );

    }

	void Update()
	{
	    // Destination becomes whichever point is nearer in X, ties going left; switching resets
	    // speed to 0 so the follow loop accelerates again from rest.
	    float distanceToLeft = System.Math.Abs( bossT.position.x - destinationLeft.position.x );
        float distanceToRight = System.Math.Abs( bossT.position.x - destinationRight.position.x );

        if( distanceToLeft > distanceToRight ) 
        {
            if( currDestination == destinationLeft )
            {
                currDestination = destinationRight;
                speed = 0;
            }
        }
        
        else 
        {
            if( currDestination == destinationRight )
            {
                currDestination = destinationLeft;
                speed = 0;
            }
        }
	}

    /// <summary>
    /// Each state runs as a coroutine that loops while the state field still matches, so changing
    /// state ends the previous loop; a running follow loop is stopped before a new one starts.
    /// </summary>
    public void ChangeState( State changeState )
    {
        if( changeState == State.FollowPlayer )
        {
            state = State.FollowPlayer;
            StopCoroutine("FollowPlayerState");
            StartCoroutine("FollowPlayerState");        
        }

        else if( changeState == State.CastingExplosion )
        {
            state = State.CastingExplosion;
            StartCoroutine("CastingExplosionState");
        }

        else if( changeState == State.AvoidPlayer )
        {
            state = State.AvoidPlayer;
            StartCoroutine("AvoidPlayerState");
        }

        else if( changeState == State.Idle )
        {
            state = State.Idle;
            StartCoroutine("IdleState");
        }
    }

    /// <summary>
    /// Run as a coroutine: the braking loop lowers the speed by breakAcceleration each frame, then
    /// the new state starts.
    /// </summary>
    public IEnumerator SlowDownChangeState( State changeState )
    {
        // Idle goes first, so the follow loop exits and no movement happens while speed winds
        // down; the wait lasts about speed / breakAcceleration frames, e.g. 98 frames from 3 at
        // 0.03.
        ChangeState( State.Idle );

        //Slows down boss, better for visual
        while( System.Math.Abs( speed ) > 0.08f )
        {
            speed -= breakAcceleration;
            yield return 0;
        }

        speed = 0;

        ChangeState( changeState );
    }

    private IEnumerator FollowPlayerState()
    {
        while( state == State.FollowPlayer )
        {
            //Simulate acceleration
            speed += acceleration;

            //Determine boss speed based on distance
            float distance = System.Math.Abs( bossT.position.x - currDestination.position.x );
            // Speed grows by acceleration per frame, not per second, and is capped by a
            // distance-based limit; with defaults 3, 20 and 5, a 30-unit gap allows (30 − 20) × 3
            // × 0.5 + 3 = 18, 10 units allows 3 and 2 units allows 3 / 5 × 2 = 1.2.
            if( distance > speedUpDistance )
            {
                maxSpeed = ( distance - speedUpDistance ) * startMaxSpeed * 0.5f + startMaxSpeed;
            }
            else if( distance > slowDownDistance )
            {
                maxSpeed = startMaxSpeed;
            }
            else
            {
                maxSpeed = startMaxSpeed / slowDownDistance * distance;
            }

            if( speed > maxSpeed )
            {
                speed = maxSpeed;
            }

            // Step is speed times frame time, so speed is in units per second; MoveTowards never
            // passes the target, and Y is pinned to bossYPos while Z is kept.
            float step = speed * Time.deltaTime;
            bossT.position = Vector3.MoveTowards( bossT.position, new Vector3( currDestination.position.x, bossYPos, bossT.position.z ), step );


            yield return 0;
        }
    }


    //Boss explosion
    private IEnumerator CastingExplosionState()
    {
        //Move boss to new position
        float teleportX = Aaru.Instance.GetTransform().position.x;
        // Player X is clamped inside the bounds by TELEOFFSET, e.g. with bounds 0 and 40 and
        // offset 5, a player at 38 gives 35 and one at 2 gives 5.
        if( teleportX > bossMaxXMovementV.x - TELEOFFSET )
        {
            teleportX = bossMaxXMovementV.x - TELEOFFSET;
        }
        else if( teleportX < bossMinXMovementV.x + TELEOFFSET )
        {
            teleportX = bossMinXMovementV.x + TELEOFFSET;
        }
 

        //Teleportation fx (use deactivation for the previous one, use activation for the new one)
        tk2dAnimatedSprite bossAnim = standAloneGraphicsG.GetComponent<tk2dAnimatedSprite>();
        bossAnim.Pause();

        standAloneGraphicsG.SendMessage("DoTeleportEffectPreCopy");
        AudioController.Play( "dawnBossTeleportSpell", transform );              //Audio
        AudioController.Play( "dawnBossBlackholesSpell", transform );              //Audio

        // Animation stays paused for twice the scanline duration read from TeleportEffectCopy,
        // resumed by FinishTeleport running alongside this coroutine.
        float waitTime = ( standAloneGraphicsG.GetComponent<TeleportEffectCopy>()._ScanlineDuration * 2 );

        StartCoroutine( FinishTeleport( bossAnim, waitTime ) );

        // Only the graphics transform is teleported; the boss transform that the follow loop moves
        // stays where it was.
        bossGraphicsT.position = new Vector3( teleportX, bossYPos, bossGraphicsT.position.z );
            
        standAloneGraphicsG.SendMessage("DoTeleportEffectPostCopy");
        // The exit timer starts before the anticipation wait, so with defaults the effect starts
        // at 0.5 s and the area is switched off and following resumes at 3 s.
        StartCoroutine("PerformAfterExplosion");    //Picks new state



        yield return new WaitForSeconds( explosionAnticipationTime );

        partScript.Play();
        bigAoEG.SetActive( true );

        // Idles until the state changes, which PerformAfterExplosion does after explosionTime.
        while( state == State.CastingExplosion )
        {
            yield return 0;
        }
    }

    private IEnumerator FinishTeleport( tk2dAnimatedSprite bossAnim, float waitTime )
    {
        yield return new WaitForSeconds( waitTime );
        bossAnim.Resume();
    }

    private IEnumerator PerformAfterExplosion()
    {
        yield return new WaitForSeconds( explosionTime );
        bigAoEG.SetActive( false );
        ChangeState( State.FollowPlayer );
    }

    
    private IEnumerator AvoidPlayerState()
    {
        while( state == State.AvoidPlayer )
        {
            yield return 0;
        }
    }
	
	private IEnumerator IdleState()
    {
        while( state == State.Idle )
        {
            yield return 0;
        }
    }

    public void CenterBoss()
    {
        // Midpoint of the bounds, e.g. 0 and 40 give X = 20.
        bossGraphicsT.position = new Vector3( bossMinXMovementV.x + ( bossMaxXMovementV.x - bossMinXMovementV.x ) / 2, bossYPos, bossGraphicsT.position.z );

    }

    void OnDisable()
    {
        // Ends every state loop and any pending teleport or explosion timers of this behaviour.
        StopAllCoroutines();
    }
}
