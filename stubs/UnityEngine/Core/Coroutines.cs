// Stand-in for Unity's coroutine types (Unity can't be had here): Coroutine and the yield instructions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object wait;
        internal int waitFrame, waitEof;
        internal float until;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal float m_progress;
        internal bool m_done;
        public float progress => m_progress;
        public bool isDone => m_done;
        public bool allowSceneActivation = true;
        /// <summary>
        /// A handler added after Complete is never called here, though Unity calls it at once.
        /// </summary>
        public event System.Action<AsyncOperation> completed;
        internal void Complete() { m_done = true; m_progress = 1f; completed?.Invoke(this); }
    }
}
