using UnityEngine;

public class TestAngle : MonoBehaviour
{
    public GameObject prefabBullet;
    public Transform TargetPoint;
    public Transform FromPoint;

    public float velocity = 15f;
    public float gravity = -9.8f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetMouseButtonDown(0))
        {
            // fts.solve_ballistic_arc fills up to two launch velocities; only the first is used
            // when any solution exists, and only then is a bullet made.
            var solutions = new Vector3[2];
            var numSolutions = fts.solve_ballistic_arc(transform.position, velocity, TargetPoint.position, gravity, out solutions[0], out solutions[1]);
            if (numSolutions > 0)
            {
                GameObject objBullet = Instantiate(prefabBullet);
                TestBullet bullet = objBullet.GetComponent<TestBullet>();
                Vector3 impulse = solutions[0];
                // The bullet starts at this object's position, not FromPoint, so aiming and
                // launching share one origin.
                bullet.Activate(transform.position, impulse);
            }
        }
        // Rotates this object every frame to show the solved arc angle, converted from radians to
        // degrees.
        var angle = fts.solve_ballistic_arc_angle(transform.position, velocity, TargetPoint.position, gravity);
        transform.eulerAngles = new Vector3(0, 0, angle * Mathf.Rad2Deg);
    }
}
