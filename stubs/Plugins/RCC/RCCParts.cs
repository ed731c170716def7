// Stand-ins for parts of the car controller asset (not its code).
using UnityEngine;

/// <summary>On each wheel beside its WheelCollider; oilMarks is set while the wheel slides on oil.</summary>
public class RCCWheelCollider : MonoBehaviour
{
    public bool oilMarks;
}

/// <summary>The asset's skid marks manager; nothing is drawn.</summary>
public class RCCSkidmarks : MonoBehaviour { }

/// <summary>Marks the cockpit view point inside a truck.</summary>
public class RCCCockpitCamera : MonoBehaviour { }
