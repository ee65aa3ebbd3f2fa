// Stand-in for UnityEngine.WaitForFixedUpdate (Unity engine): a coroutine waits for the next physics step.
namespace UnityEngine {
    public sealed class WaitForFixedUpdate : YieldInstruction {
    }
}
