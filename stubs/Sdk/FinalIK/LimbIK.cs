// Stand-in for Final IK's RootMotion.FinalIK.LimbIK: a component holding a limb solver. The
// engine stand-in animates nothing, so the solver only tracks its goal (see IKSolverLimb).
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class LimbIK : MonoBehaviour
    {
        public IKSolverLimb solver = new IKSolverLimb();

        private void LateUpdate()
        {
            solver.Update();
        }
    }
}
