// Stand-in for Final IK's RootMotion.FinalIK.IKSolverLimb: the goal of a three-bone limb. With no
// skinned bones to bend, Update only moves the goal (IKPosition/IKRotation) onto the target.
using UnityEngine;

namespace RootMotion.FinalIK
{
    [System.Serializable]
    public class IKSolverLimb
    {
        public Transform target;
        public float IKPositionWeight = 1f;
        public float IKRotationWeight = 1f;
        public Vector3 IKPosition;
        public Quaternion IKRotation = Quaternion.identity;

        public void Update()
        {
            if (target == null)
            {
                return;
            }
            IKPosition = target.position;
            IKRotation = target.rotation;
        }
    }
}
