// Stand-in for DOTween (DG.Tweening): Transform.DOShakePosition and OnComplete. The shake really moves the transform
// each frame (through a "[DOTween]" runner object, as DOTween does), puts it back, then calls back.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal TweenCallback m_OnComplete;
        internal abstract bool Step(float dt);   // false when done
    }

    public sealed class Tweener : Tween
    {
        private readonly Transform m_Target;
        private readonly Vector3 m_Origin, m_Strength;
        private readonly float m_Duration;
        private float m_Elapsed;
        /// <summary>
        /// Seeded with 0, so the shake offsets are the same on every run, which DOTween's shake
        /// does not do.
        /// </summary>
        private static readonly System.Random s_Random = new System.Random(0);

        internal Tweener(Transform target, float duration, Vector3 strength)
        {
            m_Target = target; m_Duration = duration; m_Strength = strength; m_Origin = target.localPosition;
        }

        internal override bool Step(float dt)
        {
            if (!m_Target) return false;
            m_Elapsed += dt;
            if (m_Elapsed >= m_Duration)
            {
                m_Target.localPosition = m_Origin;
                m_OnComplete?.Invoke();
                return false;
            }
            float fade = 1 - m_Elapsed / m_Duration;
            // Picks a new random offset every frame, scales it per axis and fades it linearly,
            // while DOTween tweens through a set of precomputed shake points given by its vibrato.
            Vector3 r = new Vector3((float)s_Random.NextDouble() * 2 - 1, (float)s_Random.NextDouble() * 2 - 1, (float)s_Random.NextDouble() * 2 - 1);
            m_Target.localPosition = m_Origin + Vector3.Scale(r, m_Strength) * fade;
            return true;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength)
        {
            var t = new Tweener(target, duration, strength);
            DOTweenComponent.Add(t);
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnComplete = action;
            return t;
        }
    }

    public sealed class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent s_Instance;
        private readonly List<Tween> m_Tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (!s_Instance) s_Instance = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            s_Instance.m_Tweens.Add(t);
        }

        private void Update()
        {
            foreach (var t in m_Tweens.ToArray())
                if (!t.Step(Time.deltaTime)) m_Tweens.Remove(t);
        }
    }
}
