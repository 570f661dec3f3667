// Stand-in for Game Framework's finite state machine (GameFramework.Fsm) and procedures (GameFramework.Procedure).
using System;
using System.Collections.Generic;
using GameFramework.Procedure;

namespace GameFramework.Fsm
{
    public interface IFsm<T> where T : class
    {
    }

    public abstract class FsmState<T> where T : class
    {
        protected internal virtual void OnEnter(IFsm<T> fsm) { }
        protected internal virtual void OnUpdate(IFsm<T> fsm, float elapseSeconds, float realElapseSeconds) { }
        protected internal virtual void OnLeave(IFsm<T> fsm, bool isShutdown) { }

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

        public Fsm(IEnumerable<FsmState<T>> states)
        {
            foreach (FsmState<T> state in states)
            {
                m_States.Add(state.GetType(), state);
            }
        }

        public FsmState<T> CurrentState { get; private set; }

        public void Start(Type stateType)
        {
            // A second Start enters the new state without leaving the current one, while Game
            // Framework throws when the machine is already running.
            CurrentState = GetState(stateType);
            CurrentState.OnEnter(this);
        }

        public void Update(float elapseSeconds, float realElapseSeconds)
        {
            if (CurrentState == null)
            {
                return;
            }
            CurrentState.OnUpdate(this, elapseSeconds, realElapseSeconds);
        }

        internal void ChangeState(Type stateType)
        {
            FsmState<T> state = GetState(stateType);
            // Before Start this throws a NullReferenceException, while Game Framework throws its
            // own exception for an invalid current state.
            CurrentState.OnLeave(this, false);
            CurrentState = state;
            CurrentState.OnEnter(this);
        }

        private FsmState<T> GetState(Type stateType)
        {
            FsmState<T> state;
            if (stateType == null || !m_States.TryGetValue(stateType, out state))
            {
                throw new Exception(string.Format("FSM can not find state '{0}'.", stateType));
            }
            return state;
        }
    }
}

namespace GameFramework.Procedure
{
    public interface IProcedureManager
    {
    }

    public abstract class ProcedureBase : GameFramework.Fsm.FsmState<IProcedureManager>
    {
    }
}
