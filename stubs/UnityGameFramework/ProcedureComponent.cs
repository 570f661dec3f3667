// Stand-in for Game Framework's procedure component (UnityGameFramework.Runtime.ProcedureComponent): creates the
// procedures named in the launcher prefab in Start, enters the entrance one on its first Update (after every Start
// ran) and updates the current one every later frame.
using System.Collections.Generic;
using GameFramework.Fsm;
using GameFramework.Procedure;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public sealed class ProcedureComponent : GameFrameworkComponent
    {
        [SerializeField]
        private string[] m_AvailableProcedureTypeNames = null;

        [SerializeField]
        private string m_EntranceProcedureTypeName = null;

        private Fsm<IProcedureManager> m_Fsm;
        private System.Type m_EntranceProcedureType;
        private bool m_Started;

        public ProcedureBase CurrentProcedure { get { return m_Fsm == null ? null : (ProcedureBase)m_Fsm.CurrentState; } }

        private void Start()
        {
            List<FsmState<IProcedureManager>> procedures = new List<FsmState<IProcedureManager>>();
            foreach (string typeName in m_AvailableProcedureTypeNames)
            {
                System.Type type = TypeFinder.Find(typeName);
                if (type == null)
                {
                    GameFramework.Log.Error("Can not find procedure type '{0}'.", typeName);
                    continue;
                }
                procedures.Add((ProcedureBase)System.Activator.CreateInstance(type));
            }
            m_EntranceProcedureType = TypeFinder.Find(m_EntranceProcedureTypeName);
            m_Fsm = new Fsm<IProcedureManager>(procedures);
        }

        private void Update()
        {
            if (!m_Started)
            {
                m_Started = true;
                m_Fsm.Start(m_EntranceProcedureType);
                return;
            }
            m_Fsm.Update(Time.deltaTime, Time.deltaTime);
        }
    }
}
