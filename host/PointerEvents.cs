// The host's stand-in for an EventTrigger's Pointer Down and Pointer Up entries on a control: what
// holding the engine button, or opening and closing a dropdown's list, calls.
using UnityEngine;
using UnityEngine.Events;

public class PointerEvents : MonoBehaviour
{
    public UnityEvent down = new UnityEvent();
    public UnityEvent up = new UnityEvent();
}
