/*
 * Runs the outfit screen: it shows the player model, puts finery textures on the model's skinned
 * mesh renderers, and keeps track of which items are bought and which one is worn. Enter
 * subscribes to events, loads the finery table and saved state once, then shows the player.
 * OnShowEntitySuccess catches that player, shows the background and applies the saved finery.
 * ChangeFinery previews any id, and SaveDressInfo keeps the preview only when the item is bought.
 * Both caches are mirrored into the settings store, and Exit undoes Enter's subscriptions and
 * hides shown entities.
 */
using System.Collections.Generic;
using GameFramework.DataTable;
using UnityEngine;
using UnityGameFramework.Runtime;
using GameFramework;
using GameFramework.Event;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 服饰组件。
    /// </summary>
    public class DressingComponent : UnityGameFramework.Runtime.GameFrameworkComponent
    {
        [SerializeField]
        private GameObject DressingCamera;
        [SerializeField]
        private GameObject BgItem;

        /// <summary>
        /// Set by OnShowEntitySuccess to the most recently shown Player entity. It stays null until
        /// then, and Exit does not clear it.
        /// </summary>
        private Player myPlayer;
        /// <summary>
        /// Null until InitDataTableAndConfigInfo runs, so ChangeFinery and GetMinIdByTableType,
        /// which read it without loading it, need that to have happened first.
        /// </summary>
        public  IDataTable<DRFinery> FineryTable;
        /// <summary>
        /// Cache of loaded textures keyed by texture name. SetModelTexture's load callback fills
        /// it, so later uses of the same name skip the resource load.
        /// </summary>
        public Dictionary<string, Texture> ModelsTexturesDictionary { get; private set; }
        /// <summary>
        /// Guards InitDataTableAndConfigInfo so that the table lookup and both config loaders run
        /// only once per component.
        /// </summary>
        private bool isReadDataTable { get; set; }
        /// <summary>
        /// The last id passed to ChangeFinery, which may be an item not yet bought. SaveDressInfo
        /// checks ownership of this id.
        /// </summary>
        private int currentFineryId { get; set; }
        /// <summary>
        /// Maps item id to a bought flag, loaded from settings for every finery row whose id is not
        /// 0.
        /// </summary>
        private readonly Dictionary<int, bool> _allDressItemCacheInfo = new Dictionary<int, bool>();
        /// <summary>
        /// Maps item type to the worn item id. The loaders here fill only the Finery key.
        /// </summary>
        private readonly Dictionary<StoreItemType, int> _playerDressingCacheInfo = new Dictionary<StoreItemType, int>();
        private AbsDragObject dragObject;

        protected override void Awake()
        {
            base.Awake();

            // The camera and background stay hidden until Enter and OnShowEntitySuccess turn them
            // on.
            DressingCamera.SetActive(false);
            if (BgItem.activeSelf)
            {
                BgItem.SetActive(false);
            }

            ModelsTexturesDictionary = new Dictionary<string, Texture>();
            isReadDataTable = false;
        }

        private void OnDestroy()
        {
            ClearModelTexture();
            _allDressItemCacheInfo.Clear();
            _playerDressingCacheInfo.Clear();
        }

        /// <summary>
        /// 测试入口
        /// </summary>
        public void Enter()
        {
            GameEntry.UI.OpenUIForm(UIFormId.StoreForm);

            DressingCamera.SetActive(true);
            // Events are subscribed before ShowPlayer so that the show-success event for this
            // player reaches OnShowEntitySuccess.
            RegisterGameEvent();
            GameEntry.Entity.HideAllLoadingEntities();
            InitDataTableAndConfigInfo();

            // Uses player row 1 and places the model half a unit along forward, turned 180 degrees
            // about the Y axis.
            DRPlayer data = DataTableUtility.GetData<DRPlayer>(1);
            // 显示自己玩家角色
            GameEntry.Entity.ShowPlayer(new PlayerData(GameEntry.Entity.GenerateSerialId(), data, Vector3.forward * 0.5f)
            {
                Rotation = Quaternion.Euler(Vector3.up * 180)
            });
        }

        public void Exit()
        {
            DressingCamera.SetActive(false);
            BgItem.SetActive(false);
            UnRegisterGameEvent();
            if (myPlayer != null)
            {
                // Hides the player only if it has a non-zero id that the entity component still
                // holds.
                CheckAndHideEntity(myPlayer);
            }

            GameEntry.Entity.HideAllLoadingEntities();
            GameEntry.Entity.HideAllLoadedEntities();
        }

        /// <summary>
        /// 刷新角色的服饰信息
        /// </summary>
        public void RefreshPlayerDressingInfo(Player player)
        {
            InitDataTableAndConfigInfo();
            // The first call to Init puts the Finery entry into the worn cache, so this indexer
            // lookup finds it. A stored value of 0 or below falls back to the table's smallest id.
            currentFineryId = GetCurrentDressingItem(StoreItemType.Finery);
            if (currentFineryId <= 0)
            {
                currentFineryId = FineryTable.MinIdDataRow.Id;
            }
            ChangeFinery(player, currentFineryId);
        }

        public PlayerDressingInfo GetRandomDressingInfo()
        {
            InitDataTableAndConfigInfo();
            // Random.Range with int bounds excludes the maximum, hence the +1: with ids 1 to 5 it
            // returns 1 through 5. Ids missing between min and max fall back to the smallest row
            // in ChangeFinery.
            return new PlayerDressingInfo(Random.Range(FineryTable.MinIdDataRow.Id, FineryTable.MaxIdDataRow.Id + 1));
        }

        /// <summary>
        /// 刷新指定角色的服饰贴图。
        /// </summary>
        /// <param name="player">指定角色。</param>
        /// <param name="playerDressingInfo">角色服饰对象。</param>
        public void RefreshPlayerDressingInfo(Player player, PlayerDressingInfo playerDressingInfo)
        {
            // Applies the given id without loading tables or checking ownership.
            ChangeFinery(player, playerDressingInfo.FineryId);
        }

        public void SetDragItem(AbsDragObject target)
        {
            this.dragObject = target;
            // The player may be shown before the store form opens.
            if (dragObject && myPlayer)
            {
                dragObject.SetTarget(myPlayer.CachedTransform);
            }
        }

        public DRStoreItemBase[] GetStoreItems()
        {
            InitDataTableAndConfigInfo();
            List<DRStoreItemBase> drAllStoreItem = new List<DRStoreItemBase>();
            // Finery rows are the only store items here, so the array holds exactly the finery
            // table's rows.
            drAllStoreItem.AddRange(FineryTable.GetAllDataRows());

            return drAllStoreItem.ToArray();
        }

        public int GetMinIdByTableType(StoreItemType storeItemType)
        {
            // Any type other than Finery yields 0.
            int minId = 0;

            if (storeItemType == StoreItemType.Finery)
            {
                minId = FineryTable.MinIdDataRow.Id;
            }

            return minId;
        }

        private void OnShowEntitySuccess(object sender, GameEventArgs e)
        {
            ShowEntitySuccessEventArgs ne = (ShowEntitySuccessEventArgs)e;

            // Only entities whose logic is Player are handled. Each such show replaces myPlayer
            // and reapplies the saved finery.
            if (ne.EntityLogicType == typeof(Player))
            {
                myPlayer = (Player)ne.Entity.Logic;
                BgItem.SetActive(true);
                if (dragObject)
                {
                    dragObject.SetTarget(myPlayer.CachedTransform);
                }
                RefreshPlayerDressingInfo(myPlayer);
            }
        }

        private void OnPlayerDressingEvent(object sender, GameEventArgs e)
        {
            PlayerDressingEvent playerDressingEvent = (PlayerDressingEvent)e;

            if (playerDressingEvent != null)
            {
                // Dressing up applies the chosen item, and taking off reverts to the table's
                // smallest id. Item types other than Finery are ignored.
                switch (playerDressingEvent.IsDressup)
                {
                    case true:
                        switch (playerDressingEvent.StoreItemType)
                        {
                            case StoreItemType.Finery:
                                ChangeFinery(myPlayer, playerDressingEvent.StoreItemId);
                                break;
                        }
                        break;
                    case false:
                        switch (playerDressingEvent.StoreItemType)
                        {
                            case StoreItemType.Finery:
                                ChangeFinery(myPlayer, GetMinIdByTableType(playerDressingEvent.StoreItemType));
                                break;
                        }
                        break;
                }
            }
        }

        private void RegisterGameEvent()
        {
            GameEntry.Event.Subscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            GameEntry.Event.Subscribe(OpenUIFormSuccessEventArgs.EventId, OnOpenUiFormSuccess);
            GameEntry.Event.Subscribe(PlayerDressingEvent.EventId, OnPlayerDressingEvent);
        }

        private void UnRegisterGameEvent()
        {
            GameEntry.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            GameEntry.Event.Unsubscribe(OpenUIFormSuccessEventArgs.EventId, OnOpenUiFormSuccess);
            GameEntry.Event.Unsubscribe(PlayerDressingEvent.EventId, OnPlayerDressingEvent);
        }

        /// <summary>
        /// 打开界面。
        /// </summary>
        private void OnOpenUiFormSuccess(object sender, GameEventArgs e)
        {
            OpenUIFormSuccessEventArgs ne = (OpenUIFormSuccessEventArgs)e;
        }

        public bool SaveDressInfo()
        {
            // HasDress is false for ids missing from the bought cache, so a previewed but unbought
            // outfit is rejected here and the saved worn id stays as it was.
            if (!HasDress(currentFineryId))
            {
                Log.Warning("主角没有购买衣服：{0}", currentFineryId);
                return false;
            }

            // Updates both the cache and the setting "Setting.PlayerDressing_Dress" plus the enum
            // name, which for Finery is "Setting.PlayerDressing_DressFinery".
            UpdatePlayerDressingCacheInfo(StoreItemType.Finery, currentFineryId);
            return true;
        }

        #region 服饰实现

        /// <summary>
        /// 换上不同的衣服。
        /// </summary>
        /// <param name="id">衣服数据编号。</param>
        public void ChangeFinery(Player player, int id)
        {
            DRFinery data = FineryTable.GetDataRow(id);
            // currentFineryId takes the requested id even when no row exists for it; in that case
            // the smallest row's textures are shown instead.
            currentFineryId = id;
            if (data != null)
            {

                // Each body renderer gets both the main texture and the metallic map from the row.
                // An empty texture name skips that slot inside SetModelTexture.
                for (int i = 0; i < player.BodyMeshRenderers.Length; i++)
                {
                    SetModelTexture(player.BodyMeshRenderers[i], 0, data.TextureName, "_MainTex");
                    SetModelTexture(player.BodyMeshRenderers[i], 0, data.MetallicTextureName, "_MetallicGlossMap");

                }

                return;
            }

            data = FineryTable.GetDataRow(FineryTable.MinIdDataRow.Id);

            for (int i = 0; i < player.BodyMeshRenderers.Length; i++)
            {
                SetModelTexture(player.BodyMeshRenderers[i], 0, data.TextureName, "_MainTex");
                SetModelTexture(player.BodyMeshRenderers[i], 0, data.MetallicTextureName, "_MetallicGlossMap");

            }
        }

        /// <summary>
        /// 隐藏指定角色Entity
        /// </summary>
        /// <param name="dressingItem"></param>
        private void CheckAndHideEntity(Entity dressingItem)
        {
            // An id of 0 is treated as no entity, and HasEntity keeps this from hiding one the
            // entity component no longer holds.
            if (dressingItem != null && dressingItem.Id != 0)
            {
                if (GameEntry.Entity.HasEntity(dressingItem.Id))
                {
                    GameEntry.Entity.HideEntity(dressingItem);
                }
            }
        }

        private void InitDataTableAndConfigInfo()
        {
            if (!isReadDataTable)
            {
                // The table must be assigned before the two loaders, because both read
                // FineryTable.MinIdDataRow.
                FineryTable = GameEntry.DataTable.GetDataTable<DRFinery>();
                isReadDataTable = true;
                LoadAllDressInfoConfig();
                LoadPlayerDressingInfoConfig();
            }
        }

        /// <summary>
        /// 设置贴图。
        /// </summary>
        /// <param name="meshRenderer">贴图的mes。</param>
        /// <param name="materialsIndex">哪个材质上替换贴图。</param>
        /// <param name="textureName">贴图名。</param>
        public void SetModelTexture(SkinnedMeshRenderer meshRenderer, int materialsIndex, string textureName, string shaderMaterialName)
        {
            // A null or empty name is logged and ignored, leaving the renderer's current texture
            // in place.
            if (string.IsNullOrEmpty(textureName))
            {
                Log.Info("加载图片{0}失败！！！！！！！", textureName);
                return;
            }

            //检查是否已经加载了贴图。
            if (HasModelTextures(textureName))
            {
                try
                {
                    // In Unity, Renderer.material gives this renderer its own material instance,
                    // so the change does not reach other renderers that share the material.
                    meshRenderer.material.SetTexture(shaderMaterialName, GetModelTexture(textureName));
                }
                catch (System.Exception e)
                {
                }

                return;
            }
            // Uncached textures load asynchronously, so the texture appears only when the callback
            // runs. Two requests for the same name made before the first finishes both load, and
            // AddColorTextures keeps the first one.
            GameEntry.Resource.LoadAsset(AssetUtility.GetModelTexture(textureName), new LoadAssetCallbacks(
                (assetName, asset, duration, userData) =>
                {
                    Log.Info(asset.GetType().FullName);
                    // Assets that are not Texture2D become null here and end in the warning
                    // branch.
                    Texture texture = asset as Texture2D;
                    if (texture)
                    {
                        try
                        {
                            meshRenderer.material.SetTexture(shaderMaterialName, texture);
                            AddColorTextures(textureName, texture);
                        }
                        catch (System.Exception e)
                        {
                            Log.Warning("{0},{1},{2},{3}", meshRenderer, materialsIndex, textureName, e.Message);
                        }

                    }
                    else
                    {
                        Log.Warning("加载图片失败");
                    }
                }));
        }

        /// <summary>
        /// A name that is already cached is ignored, so the first texture stored under a name
        /// stays.
        /// </summary>
        public void AddColorTextures(string textureName, Texture texture)
        {
            if (!ModelsTexturesDictionary.ContainsKey(textureName))
            {
                ModelsTexturesDictionary.Add(textureName, texture);
            }
        }

        public Texture GetModelTexture(string textureName)
        {
            if (ModelsTexturesDictionary.ContainsKey(textureName))
            {
                return ModelsTexturesDictionary[textureName];
            }

            // Unknown names return null rather than throwing.
            return null;
        }

        public bool HasModelTextures(string textureName)
        {
            return ModelsTexturesDictionary.ContainsKey(textureName);
        }

        public void ClearModelTexture()
        {
            ModelsTexturesDictionary.Clear();
        }

        /// <summary>
        /// Marks the smallest-id item as bought in settings before the flags are read, so the
        /// default outfit always reads as owned. With ids 1 to 5, for example,
        /// "Setting.PlayerDressing_Buied1" is set to true.
        /// </summary>
        private void LoadAllDressInfoConfig()
        {
            //load Finery.
            GameEntry.Setting.SetBool("Setting.PlayerDressing_Buied" + FineryTable.MinIdDataRow.Id, true);

            DRStoreItemBase[] drStoreItemBases = FineryTable.GetAllDataRows();
            LoadAllDressInfoConfig(drStoreItemBases);
        }


        private void LoadAllDressInfoConfig(DRStoreItemBase[] storeItemDatables)
        {
            foreach (var drStoreItemBase in storeItemDatables)
            {
                // Rows with id 0 are left out of the bought cache.
                if (drStoreItemBase.Id == 0)
                {
                    continue;
                }
                // Items with no saved flag count as not bought.
                AddPlayerDressCacheInfo(drStoreItemBase.Id, GameEntry.Setting.GetBool("Setting.PlayerDressing_Buied" + drStoreItemBase.Id, false));
            }
        }

        public void AddPlayerDressCacheInfo(int id, bool isHas)
        {
            // A duplicate id keeps its first value and only logs a warning.
            if (!_allDressItemCacheInfo.ContainsKey(id))
            {
                _allDressItemCacheInfo.Add(id, isHas);
            }
            else
            {
                Log.Warning("已经含有Id为{0}的服饰.", id);
            }
        }

        public bool RemovePlayerDressCacheInfo(int id)
        {
            if (_allDressItemCacheInfo.ContainsKey(id))
            {
                _allDressItemCacheInfo.Remove(id);
                return true;
            }
            else
            {
                Log.Warning("移除失败，集合中没有id为{0}的对象.", id);
                return false;
            }
        }

        public bool HasDress(int id)
        {
            bool isHasDress;

            // TryGetValue leaves false for an unknown id, so unknown items read as not bought.
            _allDressItemCacheInfo.TryGetValue(id, out isHasDress);

            return isHasDress;
        }

        /// <summary>
        /// Inserts or overwrites the bought flag, and in either case persists it under
        /// "Setting.PlayerDressing_Buied" plus the id.
        /// </summary>
        public void UpdatePlayerDressCacheInfo(int id, bool isHas)
        {
            if (!_allDressItemCacheInfo.ContainsKey(id))
            {
                _allDressItemCacheInfo.Add(id, isHas);
                GameEntry.Setting.SetBool("Setting.PlayerDressing_Buied" + id, isHas);
            }
            else
            {
                _allDressItemCacheInfo[id] = isHas;
                GameEntry.Setting.SetBool("Setting.PlayerDressing_Buied" + id, isHas);
            }
        }

        private void LoadPlayerDressingInfoConfig()
        {
            AddPlayerDressingInfoConfig(StoreItemType.Finery);
        }

        public void AddPlayerDressingInfoConfig(StoreItemType storeItemType)
        {
            if (!_playerDressingCacheInfo.ContainsKey(storeItemType))
            {
                // With no saved worn id, the default is the table's smallest id, which
                // GetMinIdByTableType reads from FineryTable, so this needs the table loaded
                // first.
                _playerDressingCacheInfo.Add(storeItemType, GameEntry.Setting.GetInt("Setting.PlayerDressing_Dress" + storeItemType, GetMinIdByTableType(storeItemType)));
            }
            else
            {
                Log.Info("玩家已经穿戴{0}类型的服饰了.", storeItemType);
            }
        }

        public bool RemovePlayerDressingCacheInfo(StoreItemType storeItemType)
        {
            if (_playerDressingCacheInfo.ContainsKey(storeItemType))
            {
                _playerDressingCacheInfo.Remove(storeItemType);
                return true;
            }
            else
            {
                Log.Warning("移除失败，穿戴集合中没有类型为{0}的对象.", storeItemType);
                return false;
            }
        }

        public bool HasDressing(StoreItemType storeItemType)
        {
            return _playerDressingCacheInfo.ContainsKey(storeItemType);
        }

        public int GetCurrentDressingItem(StoreItemType storeItemType)
        {
            // Throws KeyNotFoundException when the type has no entry; HasDressing tells whether an
            // entry exists.
            return _playerDressingCacheInfo[storeItemType];
        }

        /// <summary>
        /// Inserts or overwrites the worn id, and in either branch persists it under
        /// "Setting.PlayerDressing_Dress" plus the type name.
        /// </summary>
        public void UpdatePlayerDressingCacheInfo(StoreItemType storeItemType, int id)
        {
            if (!_playerDressingCacheInfo.ContainsKey(storeItemType))
            {
                _playerDressingCacheInfo.Add(storeItemType, id);
                GameEntry.Setting.SetInt("Setting.PlayerDressing_Dress" + storeItemType, id);
            }
            else
            {
                _playerDressingCacheInfo[storeItemType] = id;
                GameEntry.Setting.SetInt("Setting.PlayerDressing_Dress" + storeItemType, id);
            }
        }
        #endregion
    }
}

/// <summary>
/// Value holding the worn finery id of one model. GetRandomDressingInfo builds one and
/// RefreshPlayerDressingInfo applies it.
/// </summary>
public struct PlayerDressingInfo
{
    public PlayerDressingInfo(int id)
    {
        this.FineryId = id;
    }

    public readonly int FineryId;

    /// <summary>
    /// 获取两个Model服饰信息的差异信息。
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public Dictionary<StoreItemType, int> GetDifferenceDressInfo(PlayerDressingInfo target)
    {
        // Only differing slots are added, each with the target's id: this 2 and target 5 give
        // {Finery: 5}, and equal ids give an empty dictionary.
        Dictionary<StoreItemType, int> differenceDressInfoList = new Dictionary<StoreItemType, int>();

        if (this.FineryId != target.FineryId)
        {
            differenceDressInfoList.Add(StoreItemType.Finery, target.FineryId);
        }

        return differenceDressInfoList;
    }
}
