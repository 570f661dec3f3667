/*
 * Leaves the splash procedure on its first update. In editor resource mode it goes straight to
 * ProcedurePreload; otherwise it goes to ProcedureCheckVersion.
 */
using UnityEngine;
using GameFramework.Procedure;
using GameFramework.Fsm;

namespace DeformedSteelSpider
{
    public class ProcedureSplash : ProcedureBase
    {
        protected override void OnUpdate(IFsm<IProcedureManager> procedureOwner, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);

            ChangeState(procedureOwner, GameEntry.Base.EditorResourceMode ? typeof(ProcedurePreload) : typeof(ProcedureCheckVersion));
        }
    }
}
