// Stand-in for UnityEngine.Animator: keeps its parameters, controller and current state (every state lasts 1 s of game time); moves no bones.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>The length of every state: the stand-in has no clips to measure.</summary>
        private const float StateLength = 1f;

        // Maps are replaced on every write (CopyOnWrite), so a field-by-field copy shares nothing.
        private Dictionary<string, float> m_Floats;
        private Dictionary<string, int> m_Integers;
        private Dictionary<string, bool> m_Bools;
        private RuntimeAnimatorController m_Controller;
        private string m_StateName = string.Empty;
        // Time.time when the current state began; NaN until the default state is first looked at.
        private float m_StateStart = float.NaN;
        // Time.time when Stop froze the state; NaN while it runs.
        private float m_StoppedAt = float.NaN;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; }
        }

        public void SetFloat(string name, float value) { m_Floats = CopyOnWrite.Set(m_Floats, name, value); }

        public void SetInteger(string name, int value) { m_Integers = CopyOnWrite.Set(m_Integers, name, value); }
        public int GetInteger(string name) { return CopyOnWrite.Get(m_Integers, name, 0); }

        /// <summary>Sets the trigger; with no state machine to consume it, it stays set.</summary>
        public void SetTrigger(string name) { m_Bools = CopyOnWrite.Set(m_Bools, name, true); }

        /// <summary>Starts the named state (at normalizedTime when one is given).</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            m_StateName = stateName ?? string.Empty;
            float offset = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * StateLength;
            m_StateStart = Time.time - offset;
            m_StoppedAt = float.NaN;
        }

        /// <summary>Freezes the current state where it is.</summary>
        public void Stop()
        {
            if (float.IsNaN(m_StateStart))
            {
                m_StateStart = Time.time;
            }
            m_StoppedAt = Time.time;
        }

        /// <summary>The current state: 1 s long, its normalizedTime counting game time since it began.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float now = Time.time;
            if (float.IsNaN(m_StateStart))
            {
                m_StateStart = now;
            }
            float end = float.IsNaN(m_StoppedAt) ? now : m_StoppedAt;
            return new AnimatorStateInfo(StateLength, (end - m_StateStart) / StateLength);
        }

        // Inverse kinematics is a pose pass the stand-in does not run: the goals are accepted and unused.
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
    }
}
