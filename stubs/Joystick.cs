// Stand-in for the on-screen joystick asset: the host sets inputVector when the player drags it.
using UnityEngine;

public class Joystick : MonoBehaviour
{
    public Vector2 inputVector;

    public float Horizontal => inputVector.x;
    public float Vertical => inputVector.y;
}
