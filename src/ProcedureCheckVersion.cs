/*
 * First startup step: asks the version server for a version file, then moves on to preloading
 * whether the request succeeds or fails. The request is tagged with this procedure as user data,
 * and both result handlers ignore events carrying other user data. Either result sets the
 * completion flag that OnUpdate polls, so the state change happens on the update tick rather than
 * inside a callback.
 */
using System.Text;
using GameFramework;
using GameFramework.Event;
using GameFramework.Fsm;
using GameFramework.Procedure;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 检查版本。请求版本文件，有新版本时打开更新地址；请求失败或无更新时继续预加载。
    /// </summary>
    public class ProcedureCheckVersion : ProcedureBase
    {
        private bool m_CheckVersionComplete = false;

        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnEnter(procedureOwner);
            // Cleared on every entry so a result from an earlier visit cannot skip the check.
            m_CheckVersionComplete = false;

            GameEntry.Event.Subscribe(WebRequestSuccessEventArgs.EventId, OnWebRequestSuccess);
            GameEntry.Event.Subscribe(WebRequestFailureEventArgs.EventId, OnWebRequestFailure);

            //向版本服务器请求版本文件
            GameEntry.WebRequest.AddWebRequest(GameEntry.BuiltinData.CheckVersionUrl, this);
        }

        protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
        {
            // Unsubscribing on leave keeps the handlers from running after the procedure has moved
            // on.
            GameEntry.Event.Unsubscribe(WebRequestSuccessEventArgs.EventId, OnWebRequestSuccess);
            GameEntry.Event.Unsubscribe(WebRequestFailureEventArgs.EventId, OnWebRequestFailure);
            base.OnLeave(procedureOwner, isShutdown);
        }

        protected override void OnUpdate(IFsm<IProcedureManager> procedureOwner, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);
            if (!m_CheckVersionComplete)
            {
                return;
            }

            ChangeState<ProcedurePreload>(procedureOwner);
        }

        private void OnWebRequestSuccess(object sender, GameEventArgs e)
        {
            WebRequestSuccessEventArgs ne = (WebRequestSuccessEventArgs)e;
            if (ne.UserData != this)
            {
                return;
            }

            VersionInfo versionInfo = Utility.Json.ToObject<VersionInfo>(Encoding.UTF8.GetString(ne.GetWebResponseBytes()));
            // 只有服务器要求更新且版本号不同时才打开更新地址，打开后游戏照常继续
            if (versionInfo.GameUpdate && versionInfo.LatestGameVersion != Application.version)
            {
                Log.Info("发现新版本 {0}，当前版本 {1}，打开更新地址 {2}", versionInfo.LatestGameVersion, Application.version, versionInfo.GameUpdateUrl);
                // Application.OpenURL hands the link to the system while the app keeps running.
                Application.OpenURL(versionInfo.GameUpdateUrl);
            }
            else
            {
                Log.Info("当前版本 {0} 已是最新", Application.version);
            }

            m_CheckVersionComplete = true;
        }

        private void OnWebRequestFailure(object sender, GameEventArgs e)
        {
            WebRequestFailureEventArgs ne = (WebRequestFailureEventArgs)e;
            if (ne.UserData != this)
            {
                return;
            }

            // A failed request is only logged; the game continues on the current version.
            Log.Warning("Check version failure, error message is '{0}'.", ne.ErrorMessage);
            m_CheckVersionComplete = true;
        }
    }
}
