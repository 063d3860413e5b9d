/*
 * Runs a timed collapse effect: Play unpauses the assigned particle system and starts a clock,
 * then each LateUpdate edits this object's live particles by elapsed seconds, boosting speed,
 * pulling positions inward and shrinking them, until at 6.2 s everything is cleared, paused and
 * rewound.
 */
using UnityEngine;

public class BlackHoleParticle : MonoBehaviour
{
	public ParticleSystem myParts;

	/// <summary>
	/// Reused buffer: each pass reads and writes back at most 1000 particles.
	/// </summary>
	private ParticleSystem.Particle[] particles = new ParticleSystem.Particle[1000];
	/// <summary>
	/// Keeps elapsed time negative while idle.
	/// </summary>
	private float startTime = 9999999;

	/// <summary>
	/// True until Play and again after each reset, so LateUpdate does nothing between plays.
	/// </summary>
	private bool myLock = true;
	private bool onceOne;
	private bool onceTwo;
	private bool onceThree;
	private float firstStartSpeed;

	void Awake()
	{
		// Lets the reset undo the once-only boosts, which together raise start speed up to 1.4 ×
		// 1.4 × 1.5 = 2.94 times.
		firstStartSpeed = particleSystem.startSpeed;
	}

	void LateUpdate()
	{
		float timeSinceStart = Time.time - startTime;

		if( !myLock )
		{
			if( timeSinceStart > 6.2f )
			{
				// Elapsed time was read before this reset, so the shrink pass below still runs
				// once in this frame.
				myParts.Clear();
				myParts.Pause();
				myLock = true;
				onceOne = false;
				onceTwo = false;
				onceThree = false;
				startTime = 9999999;
				myParts.time = 0;
				particleSystem.startSpeed = firstStartSpeed;
			}
			
			// Stages are tested latest first, so one runs per frame; past 3.4 s sizes drop 5% per
			// frame, to about 0.36 after 20 frames.
			if( timeSinceStart > 3.4f )
			{
				int currentParticlesCount = particleSystem.GetParticles( particles ); 
				int numParticle = 0;
				
				for( ; numParticle < currentParticlesCount; numParticle++ )
				{
				 	particles[ numParticle ].size *= 0.95f;
				}
				
				particleSystem.SetParticles( particles, currentParticlesCount );
			}
			
			else if( timeSinceStart > 2.95f )
			{
				int currentParticlesCount = particleSystem.GetParticles( particles ); 
				int numParticle = 0;
				
				for( ; numParticle < currentParticlesCount; numParticle++ )
				{
					// Scaling positions pulls particles toward the simulation-space origin, 0.5%
					// per frame here versus 0.25% from 2.5 s.
					particles[ numParticle ].position *= 0.995f;
				}
				
				particleSystem.SetParticles( particles, currentParticlesCount );
			}
			
			else if( timeSinceStart > 2.7f )
			{
				int currentParticlesCount = particleSystem.GetParticles( particles ); 
				int numParticle = 0;
				
				for( ; numParticle < currentParticlesCount; numParticle++ )
				{
					particles[ numParticle ].position *= 0.9975f;
				}
				
				particleSystem.SetParticles( particles, currentParticlesCount );
			}
			else if( timeSinceStart > 2.5f )
			{
				int currentParticlesCount = particleSystem.GetParticles( particles ); 
				int numParticle = 0;
				
				for( ; numParticle < currentParticlesCount; numParticle++ )
				{
					particles[ numParticle ].position *= 0.9975f;
				}
				
				particleSystem.SetParticles( particles, currentParticlesCount );
			}
			
			else if( timeSinceStart > 2.2f && !onceThree )
			{
				int currentParticlesCount = particleSystem.GetParticles( particles ); 
				int numParticle = 0;
				
				for( ; numParticle < currentParticlesCount; numParticle++ )
				{
					particles[ numParticle ].velocity *= 1.4f;
				}
				
				particleSystem.startSpeed *= 1.5f;
								
				particleSystem.SetParticles( particles, currentParticlesCount );
				onceThree = true;
			}
			else if( timeSinceStart > 1.5f && !onceTwo )
			{
				int currentParticlesCount = particleSystem.GetParticles( particles ); 
				int numParticle = 0;
				
				for( ; numParticle < currentParticlesCount; numParticle++ )
				{
					particles[ numParticle ].velocity *= 1.4f;
				}
				
				particleSystem.startSpeed *= 1.4f;
				particleSystem.SetParticles( particles, currentParticlesCount );
				onceTwo = true;
			}
			else if( timeSinceStart > 0.8f && !onceOne )
			{
				int currentParticlesCount = particleSystem.GetParticles( particles ); 
				int numParticle = 0;
				
				for( ; numParticle < currentParticlesCount; numParticle++ )
				{
					particles[ numParticle ].velocity *= 1.4f;
				}
				
				particleSystem.startSpeed *= 1.4f;
				particleSystem.SetParticles( particles, currentParticlesCount );
				onceOne = true;
			}
		}
	}

	void Start()
	{
		myParts.Pause();
	}

	public void Play()
	{
		myParts.Play();
		startTime = Time.time;
		myLock = false;
	}
}
