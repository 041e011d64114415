/*
 * Drives a legacy Animation on a child of the enemy. Awake cuts the clip into run, lookup and duck
 * ranges. While the Enemy found under the parent is WALKING, Update plays run and turns the model
 * toward the facing direction.
 */
using UnityEngine;

public class EvilGoboAnimator : MonoBehaviour {

    AnimationState animState;
	Enemy enemy;


	void Awake () {
		enemy = (Enemy)transform.parent.GetComponentInChildren(typeof(Enemy));
		
		if(enemy==null)
        {
            Debug.Log(" enemy problem name= "+transform.parent.gameObject.name);
		}
		
		animation.wrapMode=WrapMode.Loop;
		animation.AddClip(animation.clip,"run",0,16);
		animation.AddClip(animation.clip,"lookup",89,93);
		animation.AddClip(animation.clip,"duck",96,100);
		animation["duck"].wrapMode=WrapMode.Once;
	}
	
	void Update ()
	{
		// A missing Enemy is looked up again each frame until found.
		if (enemy == null) {
			enemy = (Enemy)transform.parent.GetComponentInChildren(typeof(Enemy));
			if (enemy == null)
				return;
		}
		if(enemy.state==Enemy.States.WALKING ){
			animation.Play("run");
            HandleDirection(5);
         
			animState= animation["run"];
		}

	}

	/// <summary>
	/// Rotates about y by step degrees per call, toward 270 for dir -1 or 90 for dir 1, snapping
	/// once within one step. From 90 with step 5, dir -1 takes 36 calls to reach 270.
	/// </summary>
	void HandleDirection(int step)
	{
        if (enemy.dir == -1) {
            if (transform.localRotation.eulerAngles.y < 270 - step) {
                transform.localRotation = Quaternion.AngleAxis(transform.localRotation.eulerAngles.y + step, new Vector3(0, 1, 0));
            }
            else { 
                transform.localRotation = Quaternion.AngleAxis(270, new Vector3(0,1, 0 ));
            }
        }
        if (enemy.dir == 1)
        {
            if (transform.localRotation.eulerAngles.y > 90 + step)
            {
                transform.localRotation = Quaternion.AngleAxis(transform.localRotation.eulerAngles.y - step, new Vector3(0, 1, 0));
            }
            else
            {
                transform.localRotation = Quaternion.AngleAxis(90, new Vector3(0, 1, 0));
            }
        }
	}
	
	

}
