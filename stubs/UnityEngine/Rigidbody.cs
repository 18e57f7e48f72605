// Stand-in for Unity's Rigidbody and ForceMode. Physics is not simulated: the body keeps its velocity and
// the rest, forces change its velocity, and on each fixed step a non-kinematic body falls by Unity's default
// gravity (0, -9.81, 0) while useGravity is on, loses drag x the step of its velocity (angularDrag of its
// turn), then moves its transform by velocity and turns it by angularVelocity; then each joint's body is moved
// so that its anchor sits on its connected body (the joint keeps its body there, turning freely). Nothing
// collides. Mass and inertia are 1.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1
    }

    public class Rigidbody : Component
    {
        private static readonly Vector3 Gravity = new Vector3(0f, -9.81f, 0f);

        private bool _IsKinematic;
        private bool _Sleeping;

        static Rigidbody()
        {
            EngineHost.FixedStep += StepAll;
        }

        public Vector3 velocity { get; set; }

        /// <summary>Radians per second about the axis.</summary>
        public Vector3 angularVelocity { get; set; }

        public bool useGravity { get; set; } = true;

        /// <summary>Set in the scene, as in the Inspector (Unity's defaults).</summary>
        public float drag { get; set; }

        public float angularDrag { get; set; } = 0.05f;

        /// <summary>A kinematic body has no velocity of its own, so making it kinematic stops it.</summary>
        public bool isKinematic
        {
            get { return _IsKinematic; }
            set
            {
                _IsKinematic = value;
                if (value)
                {
                    velocity = Vector3.zero;
                    angularVelocity = Vector3.zero;
                }
            }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        /// <summary>A force acts over one fixed step; an impulse changes the velocity at once.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (_IsKinematic)
            {
                return;
            }
            velocity += mode == ForceMode.Force ? force * Time.fixedDeltaTime : force;
            _Sleeping = false;
        }

        public void AddTorque(Vector3 torque)
        {
            if (_IsKinematic)
            {
                return;
            }
            angularVelocity += torque * Time.fixedDeltaTime;
            _Sleeping = false;
        }

        public void MoveRotation(Quaternion rot)
        {
            transform.rotation = rot;
        }

        public void WakeUp()
        {
            _Sleeping = false;
        }

        /// <summary>True after a fixed step that left the body at rest, until something wakes it.</summary>
        public bool IsSleeping()
        {
            return _Sleeping;
        }

        private static void StepAll()
        {
            float step = Time.fixedDeltaTime;
            foreach (Rigidbody body in FindObjectsOfType<Rigidbody>())
            {
                body.Step(step);
            }
            // Then each joined body is kept at its place: its anchor on the connected body.
            foreach (Joint joint in FindObjectsOfType<Joint>())
            {
                if (joint.connectedBody != null)
                {
                    joint.transform.position += joint.connectedBody.transform.position - joint.transform.TransformPoint(joint.anchor);
                }
            }
        }

        private void Step(float step)
        {
            if (_IsKinematic)
            {
                return;
            }
            if (useGravity)
            {
                velocity += Gravity * step;
            }
            velocity *= Mathf.Clamp01(1f - drag * step);
            angularVelocity *= Mathf.Clamp01(1f - angularDrag * step);
            Transform t = transform;
            t.position += velocity * step;
            float turnSpeed = angularVelocity.magnitude;
            if (turnSpeed > 0f)
            {
                t.rotation = Quaternion.AngleAxis(turnSpeed * step * Mathf.Rad2Deg, angularVelocity / turnSpeed) * t.rotation;
            }
            _Sleeping = velocity.sqrMagnitude < 1e-8f && angularVelocity.sqrMagnitude < 1e-8f;
        }
    }
}
