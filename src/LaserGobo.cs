/*
 * Fires a laser from the gun on its facing side every fireInterval seconds while in the PROTECTED
 * or LIFTING_DRAWING state. Any other state resets lastFireTime to -1, so the first shot comes at
 * once after re-entering those states.
 */
using UnityEngine;

public class LaserGobo : Enemy {
	
	public LaserGun leftLaser;
	public LaserGun rightLaser;
	
	public float laserSpeed;
	public float laserLength;
	public float laserMaxTravelDistance;
	
    public float fireInterval = 1.5f;
	private float lastFireTime = 0;
	
	void LateUpdate()
    {
        if (state == States.PROTECTED || state == States.LIFTING_DRAWING)
        {
            HandleFireInterval();
        }
        else
        {
            lastFireTime = -1;
        }
    }

    void HandleFireInterval()
    {
        if (lastFireTime == -1 || Time.time > lastFireTime + fireInterval)
        {
            lastFireTime = Time.time;

            // dir 1 uses the right gun; any other value uses the left.
            if (dir == 1)
            {
                rightLaser.Fire(laserSpeed, laserLength, laserMaxTravelDistance);
            }
            else
            {
                leftLaser.Fire(laserSpeed, laserLength, laserMaxTravelDistance);
            }
        }
    }
}
