/*
 * Reacts when this object's particles hit a rigidbody that is not listed in ignoreRigidBodies.
 * Each hit gets at most one effect, checked in this order: killing the max, hurting the max,
 * deleting a Drawing, and finally an upward velocity push through addForceTo. Hits on colliders
 * without a rigidbody do nothing.
 */
using UnityEngine;
public class ParticleCollisionEffect : MonoBehaviour
{
    public Rigidbody[] ignoreRigidBodies;

    public bool hasForce = true;

    private Vector3 forceVector = Vector3.up;

    public float forceMultiplier = 1f;

    public float lowToHighRatio = 2f;

    public float bottomVelocityLimit = 50f;

    public float topVelocityLimit = 150f;

    public bool killmax;

    public bool hurtmax;

    public bool minimalDamage;

    public bool killDrawings;


    private void Start()
    {
    }


    public void OnParticleCollision(GameObject other)
    {
        Rigidbody hitBody = other.collider.attachedRigidbody;
        for (int i = 0; i < ignoreRigidBodies.Length; i++)
        {
            if (ignoreRigidBodies[i] == hitBody)
            {
                return;
            }
        }

        if (hitBody != null)
        {
            // Each branch returns, so a body that matches an earlier check never reaches the later
            // ones; the max reaches addForceTo only when killmax and hurtmax are both off.
            if (killmax && hitBody.gameObject == GameHandler.instance.max)
            {
                GameHandler.instance.max.SendMessage("OnDeath", SendMessageOptions.DontRequireReceiver);
                return;
            }
            if (hurtmax && hitBody.gameObject == GameHandler.instance.max)
            {
                if (minimalDamage)
                {
                    GameHandler.instance.max.SendMessage("OnTakeLittleDamage", SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    GameHandler.instance.max.SendMessage("OnTakeDamage", SendMessageOptions.DontRequireReceiver);
                }
                return;
            }
            if (killDrawings)
            {
                Drawing drawing = (Drawing)hitBody.GetComponent(typeof(Drawing));
                if (drawing != null)
                {
                    drawing.Delete(true);
                    return;
                }
            }
            if (!hasForce)
            {
                return;
            }

            if (hitBody.isKinematic)
            {
                return;
            }
            addForceTo(hitBody);
        }
    }

    private void addForceTo(Rigidbody rb)
    {
        if (GameHandler.instance == null)
        {
            return;
        }
        float rad = (transform.rotation.eulerAngles.z + 90f) * Mathf.Deg2Rad;
        forceVector = new Vector3(0f, 1f, 0f);
        // Spin is halved on every push, including when the body is above topVelocityLimit and gets
        // no added velocity.
        rb.angularVelocity *= 0.5f;

        // Velocity is added straight up, whatever this object's rotation. The max and bodies
        // heavier than 400 get half of forceMultiplier. Other bodies get
        // forceMultiplier*lowToHighRatio while below bottomVelocityLimit, forceMultiplier while
        // below topVelocityLimit, and nothing above that. With the defaults, a y velocity of 30
        // gains 2, 100 gains 1, and 200 gains nothing.
        if (rb.gameObject == GameHandler.instance.max || rb.mass > 400f)
        {
            rb.velocity += forceVector * (forceMultiplier * 0.5f);
        }
        else if (rb.velocity.y < bottomVelocityLimit)
        {
            rb.velocity += forceVector * forceMultiplier * lowToHighRatio;
        }
        else if (rb.velocity.y < topVelocityLimit)
        {
            rb.velocity += forceVector * forceMultiplier;
        }
    }
}
