/*
 * Acts as the player character's central access point, forwarding calls and properties to the
 * motor, controller, animation, aim, shoot, charge and teleport components and to the main
 * camera's effect and scrolling scripts. Start caches those references, so most members need Start
 * to have run and the components to exist. Instance returns the registered object or spawns one
 * from the "MainCharacter" resource. Gravity is switched between three values: 28 normally, 14
 * while charging and 0 while stopped. The class also runs two coroutines, a white flash with shake
 * and a staged level exit.
 */
using UnityEngine;
using System.Collections;

public class Aaru : MonoBehaviour {
	private CharacterMotor CharacterMotorScript;
	private Controller2D Controller2DScript;
	private AaruAnimationState AaruAnimationStateScript;
	private AaruAim AaruAimScript;
	private AaruShoot AaruShootScript;
	private AaruChargeRotate AaruChargeScript;
	private AaruTeleport AaruTeleportScript;
	private CameraFullscreenEffects CameraFullscreenEffectsScript;
	private cameraScrolling CameraScrollingScript;
	private bool hasLandedAfterCharge;
	private bool isCharging;
	private bool canPause=true;

	/// <summary>
	/// Set by Awake of whichever Aaru awoke last, so a scene copy takes over before any lazy spawn
	/// is needed.
	/// </summary>
	private static Aaru instance = null;
	public static Aaru Instance {
		get {
			if(instance == null) {
				// Spawns a copy only when no Aaru has registered itself; the spawned object's
				// Awake also writes instance before the GetComponent line reassigns it.
				GameObject newAaru = Instantiate( Resources.Load( "MainCharacter" ) ) as GameObject;
				instance = newAaru.GetComponent(typeof(Aaru)) as Aaru;
				newAaru.name = "Aaru";
			}
			return instance;
		}
	}

	public void Awake(){
		instance = this;
	}

	void Start () {
		// These references are cached once; Camera.main must have CameraFullscreenEffects and
		// cameraScrolling, or the camera-forwarding methods below will fail.
		if(CharacterMotorScript==null){CharacterMotorScript = gameObject.GetComponent<CharacterMotor>();}
		if(Controller2DScript==null){Controller2DScript = gameObject.GetComponent<Controller2D>();}
		if(AaruAnimationStateScript==null){AaruAnimationStateScript = gameObject.GetComponentInChildren<AaruAnimationState>();}
		if(AaruAimScript==null){AaruAimScript = gameObject.GetComponentInChildren<AaruAim>();}
		if(AaruShootScript==null){AaruShootScript = gameObject.GetComponentInChildren<AaruShoot>();}
		if(AaruChargeScript==null){AaruChargeScript = gameObject.GetComponentInChildren<AaruChargeRotate>();}
		if(AaruTeleportScript==null){AaruTeleportScript = gameObject.GetComponentInChildren<AaruTeleport>();}
		if(CameraFullscreenEffectsScript==null){CameraFullscreenEffectsScript = Camera.main.GetComponent<CameraFullscreenEffects>();}
		if(CameraScrollingScript==null){CameraScrollingScript = Camera.main.GetComponent<cameraScrolling>();}
	}

	public GameObject GetGameObject(){
		return gameObject;
	}

	public Transform GetTransform(){
		return transform;
	}

	//CHARGE
	public void TryCharge(){
		AaruChargeScript.TryCharge();
	}

	//GETTERS AND SETTERS
	public void SetPostionAndRotation(Transform pos){
		// Writes through the static instance rather than this object, so the registered Aaru moves
		// even if called on another copy.
		instance.transform.position = pos.position;
		instance.transform.rotation = pos.rotation;
	}
	public void SetPosition(Vector3 pos){
		instance.transform.position = pos;
	}
	public void SetGraphicsRotation(Vector3 theRot){
		AaruChargeScript.SetGraphicsRotation (theRot);
	}

	public void DestroyAaru(){
		// After this, properties reading CharacterMotorScript refer to a destroyed component;
		// CanStartRunning survives because Unity's null check treats destroyed objects as null.
		Destroy (GetComponent<Controller2D> ());
		Destroy (CharacterMotorScript);
		Destroy (AaruChargeScript);
	}


	//should only be used to turn off aaru for a moment
	public void StopAaru(bool stopHim){
		// Stopping zeroes gravity and both velocities, but resuming only restores gravity to 28;
		// velocity builds up again from the motor.
		if (stopHim) {
			gravity=0;
			xVelocity=0;
			yVelocity=0;
		} else gravity=28;
	}



	public void EnableEverything(bool enableValue){
		// Grounded is cleared whatever enableValue is; teleport and animation components are left
		// untouched.
		Grounded = false;
		AaruAimScript.enabled = enableValue;
		AaruChargeScript.enabled = enableValue;
		AaruShootScript.enabled = enableValue;
		CharacterMotorScript.enabled = enableValue;
		Controller2DScript.enabled = enableValue;
		CameraScrollingScript.enabled = enableValue;
	}


	//the camera is a seperate script. why should everything be attached to aaru when we don't have to???
	public void EnableCamera(bool enableValue){
		CameraScrollingScript.enabled = enableValue;
	}


	//Checks to see if Aaru should be able to move in the level
	//used to prevent aaru from moving when he shouldn't, but a platform is underneath him
	//so that some of the same move code can be used
	public bool CanStartRunning(){
		// All three must hold: motor present, motor enabled, and its canControl flag set.
		if(CharacterMotorScript!=null && CharacterMotorScript.enabled && CanMove)return true;
		return false;
	}


	public void DestroyBullet(){
		AaruShootScript.DestroyTheBullet();
	}


	//animation
	public void PlayAnimState( int stateNum, float stateTime = 0){
		// Any state animation ends the charge flag and blocks sliding until CanSlideAgain is
		// called.
		IsCharging = false;
		CharacterMotorScript.sliding.enabled = false;
		AaruAnimationStateScript.SetState( stateNum, stateTime );
	}
	public void PlayAnimName( string animName,int frameNum, int dir, float stateTime = 0){
		CharacterMotorScript.sliding.enabled = false;
		AaruAnimationStateScript.SetAnim( animName,frameNum, dir,stateTime );
	}
	public void CanSlideAgain(){
		CharacterMotorScript.sliding.enabled = true;
	}

	//"firefly bug attach" so that we cannot move while we have it attached
	public void TurnOffAllInput(float timer = 0){
		CanMove = false;
		CanShoot = false;
		CanTeleport = false;
		CanCharge = false;
		// With a timer of zero or less, input stays off until TurnOnAllInput is called directly;
		// each positive call schedules its own Invoke, so repeated calls can restore input earlier
		// than the latest timer. Jump, slide and pause are not affected.
		if (timer > 0) { //if we had a timer, call the turn on function later
			Invoke("TurnOnAllInput",timer);
		}
	}

	//used for the firefly bug attach item destroy, and various scripted events, (prevented input is given back to the player.)
	public void TurnOnAllInput(){
		CanMove = true;
		CanShoot = true;
		CanTeleport = true;
		CanCharge = true;
	}


	public bool CanAnimate{
		get { return AaruAnimationStateScript.canChangeAnim; }
		set { AaruAnimationStateScript.canChangeAnim = value; }
	}
	public bool CanMove{
		get { return CharacterMotorScript.canControl; }
		set {  CharacterMotorScript.canControl = value; }
	}
	public bool CanShoot{
		get { return AaruShootScript.canShoot; }
		set { AaruShootScript.canShoot = value; }
	}
	public bool CanTeleport{
		get { return AaruTeleportScript.canTeleport; }
		set { AaruTeleportScript.canTeleport = value; }
	}
	public bool CanCharge{
		get { return AaruChargeScript.canCharge; }
		set { AaruChargeScript.canCharge = value; }
	}
	public bool CanJump{
		get { return CharacterMotorScript.jumping.enabled; }
		set { CharacterMotorScript.jumping.enabled = value; }
	}
	public bool CanPause{
		get { return canPause; }
		set { canPause = value; }
	}
	public bool CanSlide{
		get { return CharacterMotorScript.sliding.enabled; }
		set { CharacterMotorScript.sliding.enabled = value; }
	}
	public Renderer GetAnimStateRenderer( string childName){
		// Looks up a direct child of graphicsParent by name and returns that child's renderer.
		return AaruAnimationStateScript.graphicsParent.FindChild (childName).renderer;
	}
	public void OnLand(){
		AaruAnimationStateScript.PlayLanding();
		// Only set true here; clearing it is left to callers through HasLandedAfterCharge.
		hasLandedAfterCharge = true;//used so that aaru can't change directions while he's charging
	}


	//MOVE
	public bool Grounded{
		get { return CharacterMotorScript.grounded; }
		set { CharacterMotorScript.grounded = value; }
	}
	public bool IsJumping(){
		// True only when the motor reports a jump and jump input is still held.
		return CharacterMotorScript.IsJumping () && CharacterMotorScript.inputJump;
	}

	public float GroundNormalX(){
		return CharacterMotorScript.groundNormal.x;
	}
	public float GroundNormalY(){
		return CharacterMotorScript.groundNormal.y;
	}

	public float xVelocity{
		get { return CharacterMotorScript.movement.velocity.x; }
		set { CharacterMotorScript.movement.velocity.x = value; }
	}
	public float yVelocity{
		get { return CharacterMotorScript.movement.velocity.y; }
		set { CharacterMotorScript.movement.velocity.y = value; }
	}
	public Vector2 xyVelocityTwo{
		get { return new Vector2(CharacterMotorScript.movement.velocity.x,CharacterMotorScript.movement.velocity.y); }
		// The setter writes only x and y, so the motor's z velocity is left as it was.
		set { CharacterMotorScript.movement.velocity.y = value.y; CharacterMotorScript.movement.velocity.x = value.x; }
	}
	public Vector3 xyVelocityThree{
		get { return new Vector3(CharacterMotorScript.movement.velocity.x,CharacterMotorScript.movement.velocity.y,0); }
		// The z of the assigned vector is ignored; the getter always reports z as 0.
		set { CharacterMotorScript.movement.velocity.y = value.y; CharacterMotorScript.movement.velocity.x = value.x; }
	}
	public bool IsSliding(){
		return CharacterMotorScript.IsSliding();
	}

	public float maxXSpeed{
		get { return CharacterMotorScript.movement.maxSidewaysSpeed; }
		set { CharacterMotorScript.movement.maxSidewaysSpeed = value; }
	}
	public float gravity{
		get {return CharacterMotorScript.movement.gravity;}
		set {CharacterMotorScript.movement.gravity = value;}
	}


	//AIM
	public float[] Aim( bool cursorAim = true){
		// Returns {x, y, zRotation}: a normalized direction and its angle in degrees, from the
		// cursor or stick, or from the movement direction when cursorAim is false.
		return AaruAimScript.Aim( cursorAim );
	}

	



	//CHARGE

	//just something i wanted to implement for this demo to make him "heavy" while charging
	public void JustCharged(){
		// Half of the normal 28 gravity, giving a slower fall while charging; StoppedCharging
		// restores 28.
		gravity = 14;
		IsCharging = true;
		AaruAnimationStateScript.PlayCharge();
	}
	public void StoppedCharging(){
		IsCharging = false;
		gravity = 28;
	}

	public bool IsCharging{
		get { return isCharging; }
		set { isCharging = value; }
	}
	public bool HasLandedAfterCharge{ //so that Aaru has to land before he changes direction after a charge
		get { return hasLandedAfterCharge; }
		set { hasLandedAfterCharge = value; }
	}

	public void ScreenShake(float shakeTime,   float shakeSize = 0.5f, float shakeRep = 0.05f ){
		CameraFullscreenEffectsScript.ScreenShake (shakeTime, shakeSize, shakeRep);
	}
	public void StopScreenShake(float stopTime = 0) {
		CameraFullscreenEffectsScript.StopScreenShake (stopTime);
	}
	public void FullscreenEffect(int mode){
		CameraFullscreenEffectsScript.FullscreenEffect(mode);
	}
	public void FullscreenBlackFade( bool fadeIn ){
		// Only this fade checks for a missing effects script; the other camera forwards assume
		// Start found it.
		if (CameraFullscreenEffectsScript != null) {
			CameraFullscreenEffectsScript.BlackFade (fadeIn);
		}
	}
	public void FullscreenWhiteFade(bool fadeIn){
		CameraFullscreenEffectsScript.WhiteFade (fadeIn);
	}
	public void EnemyDeathWhiteFade() {
		// Started by name, so it can also be stopped by name with StopCoroutine.
		StartCoroutine("WhiteScreenDeath");
	}
	IEnumerator WhiteScreenDeath(){
		FullscreenWhiteFade(true);
		// The shake lasts 0.285 s while the fade-out is requested after 0.15 s, so shaking
		// continues about 0.135 s past the flash.
		ScreenShake (0.285f,0.8f,0.0455f);
		yield return new WaitForSeconds(0.15f);
		FullscreenWhiteFade (false);
	}

	public void ExitingLevel(int nextLevel) {
		StartCoroutine ("ExitLevel", nextLevel);
	}
	IEnumerator ExitLevel(int nextLevel) {
		// Removes the named texture holder first so its assets are no longer referenced when
		// unused assets are unloaded.
		Destroy (GameObject.Find ("EMINEMTexturesParent"));

		int i = 6;
		// Counts down from 6, yielding one frame per pass, so six frames pass before the unload.
		while(i>0){
			i--;
			yield return null;
		}
		i = 6;
		// Followed by six more frames before the level loads, giving the unload time to finish.
		Resources.UnloadUnusedAssets();
		while (i > 0) {
			i--;
			yield return null;
		}

		// Loads by build index, so nextLevel must match the scene order in the build settings.
		Application.LoadLevel(nextLevel);
	}

	public void SetLastXMouse(float dir){
		AaruAnimationStateScript.SetLastXMouse (dir);
	}
}
