// Stand-in for MEC.CoroutineHandle (More Effective Coroutines, asset-store package): names one running coroutine.
namespace MEC {
    public struct CoroutineHandle {
        public static readonly CoroutineHandle Null = default;

        internal readonly int Id;

        internal CoroutineHandle(int id) { Id = id; }

        public bool IsValid => Id != 0;
        public bool IsRunning => Timing.IsRunning(this);
    }
}
