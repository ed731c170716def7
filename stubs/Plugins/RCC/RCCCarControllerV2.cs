// Stand-in for the car controller asset (not its code): while it may take input, it drives the
// truck straight ahead at the speed the player's foot asks for; the receivers switch that on and off.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool canControl = true;
    public bool highwayMode;
    public float nosEnergy = 100;
    /// <summary>Speed in km/h.</summary>
    public float speed;
    public bool engineRunning = true;
    /// <summary>Host: the speed in m/s that the player's foot on the pedal asks for; not in the asset.</summary>
    public float pedal;

    private Rigidbody rigid;

    void Awake()
    {
        rigid = GetComponent<Rigidbody>();
    }

    void Update()
    {
        if (canControl && pedal > 0)
            rigid.velocity = transform.forward * pedal;
        speed = rigid.velocity.magnitude * 3.6f;
    }

    public void StartEngine() { engineRunning = true; }

    void DisableController() { canControl = false; }

    void EnableController() { canControl = true; }

    void Crashed() { canControl = false; }
}
