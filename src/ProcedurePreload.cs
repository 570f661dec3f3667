/*
 * Loads the default config, one data table per row type in DataRowTypes and the default
 * dictionary, then initializes the platform and opens the main menu. Each load records its asset
 * name in m_LoadedFlag as false before the request starts, a success handler flips the entry to
 * true, and OnUpdate changes state only when every entry is true. All six load events are
 * subscribed on entry and released on leave, and each handler ignores events whose user data is
 * not this procedure.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.Event;
using GameFramework.Fsm;
using GameFramework.Procedure;
using UnityGameFramework.Runtime;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 预加载：全部数据表、默认配置和字典。全部加载完成后初始化平台并进入主菜单。
    /// </summary>
    public class ProcedurePreload : ProcedureBase
    {
        /// <summary>
        /// Adding a row type here is enough to preload its table; the asset name comes from the
        /// type name with its first two characters dropped, so each name must be longer than two
        /// characters.
        /// </summary>
        private static readonly Type[] DataRowTypes = new Type[]
        {
            typeof(DRBoss), typeof(DRBossSkill), typeof(DREffect), typeof(DREntity), typeof(DRFinery), typeof(DRLevel),
            typeof(DRMonster), typeof(DRMusic), typeof(DRPlayer), typeof(DRScene), typeof(DRStageProperty), typeof(DRUISound),
        };

        private Dictionary<string, bool> m_LoadedFlag = new Dictionary<string, bool>();

        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnEnter(procedureOwner);

            GameEntry.Event.Subscribe(LoadConfigSuccessEventArgs.EventId, OnLoadConfigSuccess);
            GameEntry.Event.Subscribe(LoadConfigFailureEventArgs.EventId, OnLoadConfigFailure);
            GameEntry.Event.Subscribe(LoadDataTableSuccessEventArgs.EventId, OnLoadDataTableSuccess);
            GameEntry.Event.Subscribe(LoadDataTableFailureEventArgs.EventId, OnLoadDataTableFailure);
            GameEntry.Event.Subscribe(LoadDictionarySuccessEventArgs.EventId, OnLoadDictionarySuccess);
            GameEntry.Event.Subscribe(LoadDictionaryFailureEventArgs.EventId, OnLoadDictionaryFailure);

            // Cleared before loads are queued, since Add would throw on keys left from a previous
            // entry.
            m_LoadedFlag.Clear();
            // Handlers are subscribed before loading starts, so no completion event can go
            // unheard.
            PreloadResources();
        }

        protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
        {
            GameEntry.Event.Unsubscribe(LoadConfigSuccessEventArgs.EventId, OnLoadConfigSuccess);
            GameEntry.Event.Unsubscribe(LoadConfigFailureEventArgs.EventId, OnLoadConfigFailure);
            GameEntry.Event.Unsubscribe(LoadDataTableSuccessEventArgs.EventId, OnLoadDataTableSuccess);
            GameEntry.Event.Unsubscribe(LoadDataTableFailureEventArgs.EventId, OnLoadDataTableFailure);
            GameEntry.Event.Unsubscribe(LoadDictionarySuccessEventArgs.EventId, OnLoadDictionarySuccess);
            GameEntry.Event.Unsubscribe(LoadDictionaryFailureEventArgs.EventId, OnLoadDictionaryFailure);
            base.OnLeave(procedureOwner, isShutdown);
        }

        protected override void OnUpdate(IFsm<IProcedureManager> procedureOwner, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);

            // 任意一项未加载完成都继续等待，加载失败的项会一直停在这里
            foreach (KeyValuePair<string, bool> loadedFlag in m_LoadedFlag)
            {
                if (!loadedFlag.Value)
                {
                    return;
                }
            }

            //平台初始化读取GameEntry.Setting和GameEntry.Ad，此时二者都已就绪
            GameEntry.Platform.Initialize();
            // PreloadResources adds fourteen entries (one config, twelve tables, one dictionary),
            // so this runs only after all fourteen have succeeded.
            ChangeState<ProcedureMenu>(procedureOwner);
        }

        private void PreloadResources()
        {
            // Preload configs
            LoadConfig("DefaultConfig");

            // Preload data tables
            foreach (Type dataRowType in DataRowTypes)
            {
                LoadDataTable(dataRowType);
            }

            // Preload dictionaries
            LoadDictionary("Default");
        }

        private void LoadConfig(string configName)
        {
            // The entry is registered before the load call, so it exists whenever the success
            // event arrives.
            m_LoadedFlag.Add(AssetUtility.GetConfigAsset(configName), false);
            GameEntry.Config.LoadConfig(configName, this);
        }

        private void LoadDataTable(Type dataRowType)
        {
            // 数据表名为行类型名去掉"DR"前缀，如DRLevel -> Level
            string dataTableAssetName = AssetUtility.GetDataTableAsset(dataRowType.Name.Substring(2));
            // Add throws if two row types map to the same asset name.
            m_LoadedFlag.Add(dataTableAssetName, false);
            // Passing this as user data lets OnLoadSuccess recognise the reply.
            GameEntry.DataTable.LoadDataTable(dataRowType, dataTableAssetName, this);
        }

        private void LoadDictionary(string dictionaryName)
        {
            m_LoadedFlag.Add(AssetUtility.GetDictionaryAsset(dictionaryName), false);
            GameEntry.Localization.LoadDictionary(dictionaryName, this);
        }

        private void OnLoadConfigSuccess(object sender, GameEventArgs e)
        {
            LoadConfigSuccessEventArgs ne = (LoadConfigSuccessEventArgs)e;
            // Each handler only casts its event and forwards the asset name; kind is used just for
            // the log text.
            OnLoadSuccess(ne.UserData, "config", ne.ConfigAssetName);
        }

        private void OnLoadConfigFailure(object sender, GameEventArgs e)
        {
            LoadConfigFailureEventArgs ne = (LoadConfigFailureEventArgs)e;
            OnLoadFailure(ne.UserData, "config", ne.ConfigAssetName, ne.ErrorMessage);
        }

        private void OnLoadDataTableSuccess(object sender, GameEventArgs e)
        {
            LoadDataTableSuccessEventArgs ne = (LoadDataTableSuccessEventArgs)e;
            OnLoadSuccess(ne.UserData, "data table", ne.DataTableAssetName);
        }

        private void OnLoadDataTableFailure(object sender, GameEventArgs e)
        {
            LoadDataTableFailureEventArgs ne = (LoadDataTableFailureEventArgs)e;
            OnLoadFailure(ne.UserData, "data table", ne.DataTableAssetName, ne.ErrorMessage);
        }

        private void OnLoadDictionarySuccess(object sender, GameEventArgs e)
        {
            LoadDictionarySuccessEventArgs ne = (LoadDictionarySuccessEventArgs)e;
            OnLoadSuccess(ne.UserData, "dictionary", ne.DictionaryAssetName);
        }

        private void OnLoadDictionaryFailure(object sender, GameEventArgs e)
        {
            LoadDictionaryFailureEventArgs ne = (LoadDictionaryFailureEventArgs)e;
            OnLoadFailure(ne.UserData, "dictionary", ne.DictionaryAssetName, ne.ErrorMessage);
        }

        // 只处理本流程发起的加载
        private void OnLoadSuccess(object userData, string kind, string assetName)
        {
            if (userData != this)
            {
                return;
            }

            // Indexer assignment rather than Add: a name missing from the map is inserted as true
            // instead of throwing.
            m_LoadedFlag[assetName] = true;
            Log.Info("Load {0} '{1}' OK.", kind, assetName);
        }

        private void OnLoadFailure(object userData, string kind, string assetName, string errorMessage)
        {
            if (userData != this)
            {
                return;
            }

            Log.Error("Can not load {0} '{1}' with error message '{2}'.", kind, assetName, errorMessage);
        }
    }
}
