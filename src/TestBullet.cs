/*
 * Moves a projectile by Verlet integration each physics step, starting from the position and
 * one-step impulse given to Activate, and destroys it once it falls below height -50.
 */
using UnityEngine;

public class TestBullet : MonoBehaviour
{
    public Vector3 lastPos;
    public Vector3 impulse;

    public void Activate(Vector3 pos, Vector3 impulse)
    {
        transform.position = pos;
        lastPos = transform.position;
        this.impulse = impulse;
    }

    void FixedUpdate()
    {
        var dt = Time.fixedDeltaTime;
        var gDt = -ItemBullet.GRAVITY * Vector3.up;
        var newPos = transform.position;
        // Velocity is implied by the gap between newPos and lastPos.
        var newPos2 = newPos + (newPos - lastPos) + impulse * dt + gDt * dt * dt;

        lastPos = newPos;
        transform.position = newPos2;
        transform.forward = newPos2 - lastPos;

        impulse = Vector3.zero;

        if (transform.position.y < -50)
        {
            Destroy(gameObject);
        }
    }
}
