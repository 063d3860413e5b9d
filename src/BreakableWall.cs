/*
 * Breaks a wall in one call. It plays a sound and a screen shake, releases each wall piece into
 * physics with an explosion push, then places and rotates the explosion animation. It may also
 * boost the player's velocity before the wall object is destroyed. The pieces and the explosion
 * are unparented so they outlive the wall, and each is removed by its own timed Destroy call.
 */
using UnityEngine;

public class BreakableWall : MonoBehaviour
{
    public tk2dAnimatedSprite animExplosion;
    public tk2dAnimatedSprite[] animWallPieces;
    public float[] minMaxAngleExplosion = new float[2];

    public void ExplodeWall(bool flipExp, Vector3 expPos, float expRotation, float xVel, float yVel)
    {
        AudioController.Play("breakableWall");
        Aaru.Instance.ScreenShake(0.2f, 0.5f, 0.05f);
        animExplosion.Stop();
        if (flipExp)
        {
            animExplosion.scale = new Vector3(1f, -1f, 1f);
        }

        //Spawn and remove wall pieces
        for (int i = 0; i < animWallPieces.Length; i++)
        {
            animWallPieces[i].Play();
            animWallPieces[i].transform.parent = null;
            animWallPieces[i].rigidbody.isKinematic = false;
            animWallPieces[i].rigidbody.useGravity = true;
			animWallPieces[i].rigidbody.AddExplosionForce(1200, expPos, 30, 0);
            
			if (animWallPieces[i].transform.childCount != 0) {
				Destroy(animWallPieces[i].transform.GetChild(0).gameObject);
			}
            Destroy(animWallPieces[i].gameObject, 0.8f);
        }

        //Spawn and remove explosion
        if (minMaxAngleExplosion[0] != minMaxAngleExplosion[1])
        {
            if (expRotation < minMaxAngleExplosion[0])
            {
                expRotation = minMaxAngleExplosion[0];
            }
            else if (expRotation > minMaxAngleExplosion[1])
            {
                expRotation = minMaxAngleExplosion[1];
            }
        }
        animExplosion.transform.position = new Vector3(expPos.x, expPos.y, -3.2f);
        animExplosion.transform.rotation = Quaternion.Euler(new Vector3(0, 0, expRotation));
        animExplosion.Play("BRW_EXP_01");
        Destroy(animExplosion.gameObject, 2);
        animExplosion.transform.parent = null;

        //Add some velocity to the player
        float xVelocity = Aaru.Instance.xVelocity;
        float yVelocity = Aaru.Instance.yVelocity;
        // Velocity is only raised toward the given direction, never lowered: xVel 10 with a
        // current 4 gives 10, a current 12 stays 12, and an xVel of 0 changes nothing.
        if (xVel > 0 && xVelocity < xVel || xVel < 0 && xVelocity > xVel) Aaru.Instance.xVelocity = xVel;
        if (yVel > 0 && yVelocity < yVel || yVel < 0 && yVelocity > yVel)
        {
            Aaru.Instance.Grounded = false;
            Aaru.Instance.yVelocity = yVel;
        }
        Destroy(gameObject);
    }
}
