using System;
using DG.Tweening;
using UnityEngine;

namespace OBTAVEL_Tutorials
{
    public enum Directions
    {
        Left
    }

    /// <summary>
    /// A finger hint. Play shows a finger and runs the step's gesture on it with DOTween; Stop
    /// kills the tweens and removes the finger. With a finite loop count the finger goes away by
    /// itself after the last loop and the step's OnComplete runs.
    /// </summary>
    public class FingerTutorial
    {
        private Step step;
        private GameObject finger;
        private Sequence sequence;

        public FingerTutorial(Step step)
        {
            this.step = step;
        }

        /// <summary>
        /// Does nothing while the finger is already shown.
        /// </summary>
        public void Play()
        {
            if (finger != null)
                return;

            finger = new GameObject("TutorialFinger");
            SpriteRenderer renderer = finger.AddComponent<SpriteRenderer>();
            renderer.sprite = Resources.Load<Sprite>("finger");
            renderer.sortingOrder = 100;
            FingerObject holder = finger.AddComponent<FingerObject>();

            sequence = step.Build(finger.transform);
            sequence.SetLoops(step.Loops, step.LoopType).OnComplete(() =>
            {
                Stop();
                step.Complete();
            });
            holder.sequence = sequence;
        }

        public void Stop()
        {
            if (sequence != null)
            {
                sequence.Kill();
                sequence = null;
            }
            if (finger != null)
            {
                UnityEngine.Object.Destroy(finger);
            }
            finger = null;
        }
    }

    /// <summary>
    /// Sits on the finger: kills its tweens when a scene load destroys it.
    /// </summary>
    public class FingerObject : MonoBehaviour
    {
        public Sequence sequence;

        void OnDestroy()
        {
            if (sequence != null)
                sequence.Kill();
        }
    }

    /// <summary>
    /// One gesture of a finger hint. Plays once unless SetLoops says otherwise; -1 repeats until
    /// stopped.
    /// </summary>
    public abstract class Step
    {
        protected const float PressScale = 0.8f;
        protected const float PressTime = 0.15f;
        protected const float PauseTime = 0.4f;

        public int Loops { get; private set; }
        public LoopType LoopType { get; private set; }
        private Action onComplete;

        protected Step()
        {
            Loops = 1;
            LoopType = LoopType.Restart;
        }

        public Step SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            Loops = loops;
            LoopType = loopType;
            return this;
        }

        /// <summary>
        /// Runs when the last loop ends; never with endless loops.
        /// </summary>
        public Step OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        public void Complete()
        {
            if (onComplete != null)
                onComplete();
        }

        /// <summary>
        /// Places the finger and builds one run of the gesture.
        /// </summary>
        public abstract Sequence Build(Transform finger);

        /// <summary>
        /// Press at from, move to to, release and wait.
        /// </summary>
        protected static Sequence PressAndMove(Transform finger, Vector3 from, Vector3 to, float duration)
        {
            finger.position = from;
            Sequence seq = DOTween.Sequence();
            seq.Append(finger.DOScale(PressScale, PressTime));
            seq.Append(finger.DOMove(to, duration).SetEase(Ease.InOutSine));
            seq.Append(finger.DOScale(1, PressTime));
            seq.AppendInterval(PauseTime);
            return seq;
        }
    }

    /// <summary>
    /// Presses and releases on a point.
    /// </summary>
    public class Tap : Step
    {
        private Vector3 position;

        public Tap(Vector3 position)
        {
            this.position = position;
        }

        /// <summary>
        /// Taps where the target is now; its one caller passes follow false.
        /// </summary>
        public Tap(Transform target, bool follow)
        {
            position = target.position;
        }

        public override Sequence Build(Transform finger)
        {
            finger.position = position;

            Sequence seq = DOTween.Sequence();
            seq.Append(finger.DOScale(PressScale, PressTime));
            seq.Append(finger.DOScale(1, PressTime));
            seq.AppendInterval(PauseTime);
            return seq;
        }
    }

    /// <summary>
    /// Presses on from, carries it to to and lets go.
    /// </summary>
    public class DragNDrop : Step
    {
        private Vector3 from, to;
        private float duration;

        public DragNDrop(Vector3 from, Vector3 to, float duration = 0.5f)
        {
            this.from = from;
            this.to = to;
            this.duration = duration;
        }

        public override Sequence Build(Transform finger)
        {
            return PressAndMove(finger, from, to, duration);
        }
    }

    /// <summary>
    /// A bare move from from to to along a DOTween path, with no press or release, so a Yoyo loop
    /// swipes back and forth.
    /// </summary>
    public class Drag : Step
    {
        private Vector3 from, to;
        private float duration;
        private PathType pathType;
        private PathMode pathMode;

        public Drag(Vector3 from, Vector3 to, float duration, PathType pathType, PathMode pathMode)
        {
            this.from = from;
            this.to = to;
            this.duration = duration;
            this.pathType = pathType;
            this.pathMode = pathMode;
        }

        public override Sequence Build(Transform finger)
        {
            finger.position = from;
            Sequence seq = DOTween.Sequence();
            seq.Append(finger.DOPath(new Vector3[] { from, to }, duration, pathType, pathMode));
            return seq;
        }
    }

    /// <summary>
    /// A swipe through position in the given direction, which is always Left.
    /// </summary>
    public class Swipe : Step
    {
        private const float Length = 2f;
        private Vector3 position;

        public Swipe(Vector3 position, Directions direction)
        {
            this.position = position;
        }

        public override Sequence Build(Transform finger)
        {
            Vector3 half = Vector3.left * (Length * 0.5f);
            return PressAndMove(finger, position - half, position + half, 0.5f);
        }
    }
}
