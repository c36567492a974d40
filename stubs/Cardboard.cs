// Stand-in for the Cardboard VR SDK: plain, it holds the VR mode and the head pose that the host sets.
using UnityEngine;

public class Cardboard
{
    public static Cardboard SDK { get; } = new Cardboard();
    public bool VRModeEnabled;
    public Pose3D HeadPose { get; } = new Pose3D();
}

public class Pose3D
{
    /// <summary>Set by the host, as the phone's gyro would.</summary>
    public Quaternion Orientation { get; set; } = Quaternion.identity;
}

/// <summary>Sits on the camera, under the rig that moves the view.</summary>
public class CardboardHead : MonoBehaviour { }
