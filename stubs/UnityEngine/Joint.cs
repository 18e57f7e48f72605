// Stand-in for Unity's Joint and CharacterJoint: holders of the connected body and anchor; on each physics step
// Rigidbody's stand-in keeps the joint's body with its anchor on the connected body.
namespace UnityEngine
{
    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }

        /// <summary>In the joint object's local space.</summary>
        public Vector3 anchor { get; set; }
    }

    public sealed class CharacterJoint : Joint
    {
    }
}
