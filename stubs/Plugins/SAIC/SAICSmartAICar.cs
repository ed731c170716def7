// Stand-in for the AI car asset (not its code): while it may, the car drives straight toward its
// waypoint. Out of the arena (in a DeadZone) it reports to the ArenaHandler and leaves play.
using UnityEngine;

public class SAICSmartAICar : MonoBehaviour
{
    public bool canControl = true;
    public string AIName;
    public int AIIndex;
    public Transform waypoint;
    public float topSpeed = 10;

    void Update()
    {
        if (canControl && waypoint)
            GetComponent<Rigidbody>().velocity = (waypoint.position - transform.position).normalized * topSpeed;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag != "DeadZone")
            return;
        FindObjectOfType<ArenaHandler>().SendMessage("LevelProgress");
        gameObject.SetActive(false);
    }
}
