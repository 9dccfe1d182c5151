// Stand-ins for outside assets that the level uses: the action camera, the touch controls and the
// weapon. Only the members that the scripts use.
using UnityEngine;

public class AS_ActionCamera : MonoBehaviour
{
    public int PresetIndex;
    public bool RandomIndex;
}

public class CNcontrol : MonoBehaviour
{
}

public class Gun : MonoBehaviour
{
    public bool Zooming;
}
