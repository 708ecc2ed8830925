using UnityEngine;

/// <summary>
/// A rocket waiting for a line. Once handed one it rides it and pushes it along the rocket's own
/// right axis every physics step.
/// </summary>
public class RocketMove : MonoBehaviour
{
    const float Thrust = 30;

    Rigidbody2D LineRigidbody;

    public void SetTriggerLine(Rigidbody2D line)
    {
        LineRigidbody = line;
        // Keeps its place on screen and from now on moves and turns with the line.
        transform.SetParent(line.transform);
    }

    void FixedUpdate()
    {
        if (LineRigidbody == null) return;

        LineRigidbody.AddForce(transform.right * Thrust);
    }
}
