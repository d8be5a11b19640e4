// Stand-in for Unity's standard camera-follow script, SmoothFollow: the game only enables it, and
// nothing follows here.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
}
