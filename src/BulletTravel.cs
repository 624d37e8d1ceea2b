/*
 * Moves the object along its local forward axis at BulletSpeed units per second and tracks how far
 * it is from the point Start recorded. Each frame it also casts a 250-unit ray ahead and records
 * the distance to any object tagged Head, Body or Legs. When its trigger touches an object with
 * one of those tags, it stops, deactivates itself and, if that object has an RFPS_DamageManager,
 * calls ApplyDamage with 200.
 */
using UnityEngine;

public class BulletTravel : MonoBehaviour
{
    public float BulletSpeed = 10;

    public Transform[] BulletPoints;
    Vector3 Startingpoint;
    Transform myTransform;
    public float Distance;

    public bool isLastPartActive;

    public float fromDistance;

    public bool  regainCheck;
    public GameObject obj;

    void Start()
    {
        // Start must run before OnTriggerEnter, because the damage call reads its position through
        // myTransform.
        Startingpoint = transform.position;
        myTransform=transform;
    }

    void Update()
    {
        transform.Translate(Vector3.forward * Time.deltaTime * BulletSpeed);
    }

    void FixedUpdate()
    {
        Distance = Vector3.Distance(transform.position, Startingpoint);

    }
    void LateUpdate()
    {

        RaycastHit hit;
       
        if (Physics.Raycast(transform.position, transform.forward, out hit, 250)){

            if (hit.transform.gameObject.tag == "Head" || hit.transform.gameObject.tag == "Body" || hit.transform.gameObject.tag == "Legs")
            {
                Debug.DrawRay(transform.position, transform.forward * 250, Color.blue, 50);

                // This measures to the hit object's transform position, not to hit.point; a bullet
                // at the origin whose ray hits a target with its pivot at (0,0,30) records 30.
                fromDistance = Vector3.Distance(hit.transform.position, transform.position);
            }
        }

    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag=="Body"|| other.gameObject.tag == "Head" || other.gameObject.tag == "Legs")
        {
            isLastPartActive = true;       
            BulletSpeed = 0;
            gameObject.SetActive(false);
            if (other.gameObject.GetComponent<RFPS_DamageManager>())
            {

                other.gameObject.GetComponent<RFPS_DamageManager>().ApplyDamage(200, Vector3.zero, myTransform.position, myTransform, false, true);
                print("Apply Damage");
            }
        }
    }
    void RegainItems()
    {
        regainCheck = true;
    }

    private void OnCollisionEnter(Collision collision)
    {
        Debug.LogError("collision With ="+collision.transform.name);
    }
}
