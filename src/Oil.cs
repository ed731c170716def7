/*
 * Makes the player's car spin out for two seconds when one of its colliders enters this trigger.
 * Slip adds a yaw torque and cuts the sideways grip of every wheel. It then restores the saved
 * grip values and clears the oil-mark flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Oil : MonoBehaviour
{

    public WheelCollider[] wheelColliders;
    public float targetSlip = 0.25f;
    private float[] defaultSlips;
    private WheelFrictionCurve[] frictionCurves;
    private RCCSkidmarks skidmarks;

    void Start()
    {


    }

    void OnTriggerEnter(Collider col)
    {

        // Only the Player-tagged car's Vehicle-layer colliders start the slide, which acts on that
        // car.
        if (col.gameObject.layer != LayerMask.NameToLayer("Vehicle") || col.transform.root.tag != "Player")
        {
            return;
        }

        // The coroutine is started by name, so it can be stopped by the same string.
        StartCoroutine("Slip");
        
    }

    IEnumerator Slip()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        wheelColliders = player.GetComponentsInChildren<WheelCollider>();

        // The flag is still set while a slide is running. Returning here keeps a second entry from
        // saving the already lowered stiffness as the value to restore.
        if (wheelColliders[0].GetComponent<RCCWheelCollider>().oilMarks)
        {
            print("123");
            yield break;
        }

        defaultSlips = new float[wheelColliders.Length];
        frictionCurves = new WheelFrictionCurve[wheelColliders.Length];

        // ForceMode.Acceleration ignores the car's mass, so the spin is the same for light and
        // heavy cars.
        player.GetComponent<Rigidbody>().AddRelativeTorque(Vector3.up * 500000, ForceMode.Acceleration);

        for (int i = 0; i < wheelColliders.Length; i++)
        {
            defaultSlips[i] = wheelColliders[i].sidewaysFriction.stiffness;

            print(wheelColliders[i].sidewaysFriction.stiffness);
            // sidewaysFriction returns a struct copy. The edited curve must be assigned back for
            // the wheel to change.
            frictionCurves[i] = wheelColliders[i].sidewaysFriction;
            frictionCurves[i].stiffness = targetSlip;
            wheelColliders[i].sidewaysFriction = frictionCurves[i];

            if (wheelColliders[i].GetComponent<RCCWheelCollider>())
            {
                wheelColliders[i].GetComponent<RCCWheelCollider>().oilMarks = true;
            }
        }


        // WaitForSeconds counts scaled time, so the 2 seconds stretch while the game is paused at
        // timeScale 0.
        yield return new WaitForSeconds(2);

        for (int i = 0; i < wheelColliders.Length; i++)
        {
            frictionCurves[i].stiffness = defaultSlips[i];
            wheelColliders[i].sidewaysFriction = frictionCurves[i];

            if (wheelColliders[i].GetComponent<RCCWheelCollider>())
            {
                wheelColliders[i].GetComponent<RCCWheelCollider>().oilMarks = false;
            }
        }



    }
}
