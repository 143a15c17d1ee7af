/*
 * In Start, gives this object's BoxCollider a new physic material built from the inspector
 * friction and combine settings; after that, every ball that collides with it is pushed along this
 * object's local up axis with a force of addForce.
 */
using UnityEngine;

public class DrumColliderScript : MonoBehaviour
{
    public PhysicMaterialCombine frictionCombine;
    public float dynamicFriction = .7f;
    public float staticFriction = .7f;

    public int addForce = 20;

    public PhysicMaterialCombine bounceCombine = PhysicMaterialCombine.Multiply;

    // Use this for initialization
    void Start()
    {
        PhysicMaterial mat = new PhysicMaterial("material");
        mat.dynamicFriction = dynamicFriction;
        mat.staticFriction = staticFriction;
        mat.frictionCombine = frictionCombine;
        mat.bounceCombine = bounceCombine;
        ((BoxCollider)gameObject.GetComponent("BoxCollider")).material = mat;
    }

    void OnCollisionEnter(Collision collision)
    {

        Vector3 direction = transform.up;

        if (collision.gameObject.tag == "ball")
        {

            // The direction is read at collision time, so rotating the drum changes where balls
            // are pushed.
            collision.gameObject.GetComponent<Rigidbody>().AddForce(direction * addForce);
        }
    }
}
