// Stand-in for Game Framework's finite state machine (GameFramework.Fsm) and procedures (GameFramework.Procedure).
using System;
using System.Collections.Generic;
using GameFramework.Procedure;

namespace GameFramework.Fsm
{
    public interface IFsm<T> where T : class
    {
        string Name { get; }
        T Owner { get; }
        FsmState<T> CurrentState { get; }
        float CurrentStateTime { get; }
    }

    public abstract class FsmState<T> where T : class
    {
        protected internal virtual void OnInit(IFsm<T> fsm) { }
        protected internal virtual void OnEnter(IFsm<T> fsm) { }
        protected internal virtual void OnUpdate(IFsm<T> fsm, float elapseSeconds, float realElapseSeconds) { }
        protected internal virtual void OnLeave(IFsm<T> fsm, bool isShutdown) { }
        protected internal virtual void OnDestroy(IFsm<T> fsm) { }

        protected void ChangeState<TState>(IFsm<T> fsm) where TState : FsmState<T>
        {
            ChangeState(fsm, typeof(TState));
        }

        protected void ChangeState(IFsm<T> fsm, Type stateType)
        {
            ((Fsm<T>)fsm).ChangeState(stateType);
        }
    }

    public sealed class Fsm<T> : IFsm<T> where T : class
    {
        private readonly Dictionary<Type, FsmState<T>> m_States = new Dictionary<Type, FsmState<T>>();

        public Fsm(string name, T owner, IEnumerable<FsmState<T>> states)
        {
            Name = name;
            Owner = owner;
            foreach (FsmState<T> state in states)
            {
                m_States.Add(state.GetType(), state);
            }
            foreach (FsmState<T> state in m_States.Values)
            {
                state.OnInit(this);
            }
        }

        public string Name { get; private set; }
        public T Owner { get; private set; }
        public FsmState<T> CurrentState { get; private set; }
        public float CurrentStateTime { get; private set; }

        public void Start(Type stateType)
        {
            CurrentState = GetState(stateType);
            CurrentStateTime = 0f;
            CurrentState.OnEnter(this);
        }

        public void Update(float elapseSeconds, float realElapseSeconds)
        {
            if (CurrentState == null)
            {
                return;
            }
            CurrentStateTime += elapseSeconds;
            CurrentState.OnUpdate(this, elapseSeconds, realElapseSeconds);
        }

        internal void ChangeState(Type stateType)
        {
            FsmState<T> state = GetState(stateType);
            CurrentState.OnLeave(this, false);
            CurrentStateTime = 0f;
            CurrentState = state;
            CurrentState.OnEnter(this);
        }

        public void Shutdown()
        {
            if (CurrentState != null)
            {
                CurrentState.OnLeave(this, true);
                CurrentState = null;
            }
            foreach (FsmState<T> state in m_States.Values)
            {
                state.OnDestroy(this);
            }
            m_States.Clear();
        }

        private FsmState<T> GetState(Type stateType)
        {
            FsmState<T> state;
            if (stateType == null || !m_States.TryGetValue(stateType, out state))
            {
                throw new Exception(string.Format("FSM '{0}' can not find state '{1}'.", Name, stateType));
            }
            return state;
        }
    }
}

namespace GameFramework.Procedure
{
    public interface IProcedureManager
    {
        ProcedureBase CurrentProcedure { get; }
        float CurrentProcedureTime { get; }
    }

    public abstract class ProcedureBase : GameFramework.Fsm.FsmState<IProcedureManager>
    {
    }
}
