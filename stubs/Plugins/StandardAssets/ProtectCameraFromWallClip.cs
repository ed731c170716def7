// Stand-in for the Standard Assets script (not its code): a behaviour on the camera rig that would
// pull the camera in front of walls; there are no walls to clip here.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class ProtectCameraFromWallClip : MonoBehaviour { }
}
