/*
 * After each frame's updates, while PROTECTED or LIFTING_DRAWING, fires the right laser when dir
 * is 1 and the left one otherwise; other states switch both off.
 */
using UnityEngine;
public class ContinousLaserGobo : Enemy {
  public OnOffLaser leftLaser;
  public OnOffLaser rightLaser;
  
  void LateUpdate() {
    if(state == States.PROTECTED || state == States.LIFTING_DRAWING) {
      if(dir == 1) {
        rightLaser.shoot=true;
      } else {
        leftLaser.shoot=true;
      }
    } else {
      rightLaser.shoot = false;
      leftLaser.shoot = false;
    }
  }
}
