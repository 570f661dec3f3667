/*
 * Gives the rest of the game static access to every framework component and to five game-specific
 * ones. Start resolves each one through UnityGameFramework.Runtime.GameEntry.GetComponent,
 * built-in components first and custom ones second. Until that Start has run every property is
 * null, which is why CoinComponent.Update waits for Setting to be non-null. The private setters
 * mean only this class assigns them.
 */
using UnityEngine;
using UnityGameFramework.Runtime;
using PublicComponentCenter;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 游戏入口。
    /// </summary>
    public class GameEntry : MonoBehaviour
    {
        //--------------------框架基础模块----------------------
        // 基础组件
        public static BaseComponent Base { get; private set; }
        // 配置组件
        public static ConfigComponent Config { get; private set; }
        // 数据结点组件
        public static DataNodeComponent DataNode { get; private set; }
        // 数据表组件
        public static DataTableComponent DataTable { get; private set; }
        // 调试组件
        public static DebuggerComponent Debugger { get; private set; }
        // 下载组建
        public static DownloadComponent Download { get; private set; }
        // 实体组件
        public static EntityComponent Entity { get; private set; }
        // 事件组件
        public static EventComponent Event { get; private set; }
        // 有限状态机组件
        public static FsmComponent Fsm { get; private set; }
        // 本地化组件
        public static LocalizationComponent Localization { get; private set; }
        // 网络组件
        public static NetworkComponent Network { get; private set; }
        // 对象池组件
        public static ObjectPoolComponent ObjectPool { get; private set; }
        // 流程组件
        public static ProcedureComponent Procedure { get; private set; }
        // 资源组件
        public static ResourceComponent Resource { get; private set; }
        // 场景组件
        public static SceneComponent Scene { get; private set; }
        // 配置组件
        public static SettingComponent Setting { get; private set; }
        // 声音组件
        public static SoundComponent Sound { get; private set; }
        // 界面组件
        public static UIComponent UI { get; private set; }
        // WebRequest组件
        public static WebRequestComponent WebRequest { get; private set; }

        // 初始化内置组件
        private static void InitBuiltinComponents()
        {
            // Each lookup asks the framework's registry by type. The framework's GameEntry is
            // fully qualified because this class shares its name.
            Base = UnityGameFramework.Runtime.GameEntry.GetComponent<BaseComponent>();
            Config = UnityGameFramework.Runtime.GameEntry.GetComponent<ConfigComponent>();
            DataNode = UnityGameFramework.Runtime.GameEntry.GetComponent<DataNodeComponent>();
            DataTable = UnityGameFramework.Runtime.GameEntry.GetComponent<DataTableComponent>();
            Debugger = UnityGameFramework.Runtime.GameEntry.GetComponent<DebuggerComponent>();
            Download = UnityGameFramework.Runtime.GameEntry.GetComponent<DownloadComponent>();
            Entity = UnityGameFramework.Runtime.GameEntry.GetComponent<EntityComponent>();
            Event = UnityGameFramework.Runtime.GameEntry.GetComponent<EventComponent>();
            Fsm = UnityGameFramework.Runtime.GameEntry.GetComponent<FsmComponent>();
            Localization = UnityGameFramework.Runtime.GameEntry.GetComponent<LocalizationComponent>();
            Network = UnityGameFramework.Runtime.GameEntry.GetComponent<NetworkComponent>();
            ObjectPool = UnityGameFramework.Runtime.GameEntry.GetComponent<ObjectPoolComponent>();
            Procedure = UnityGameFramework.Runtime.GameEntry.GetComponent<ProcedureComponent>();
            Resource = UnityGameFramework.Runtime.GameEntry.GetComponent<ResourceComponent>();
            Scene = UnityGameFramework.Runtime.GameEntry.GetComponent<SceneComponent>();
            // Setting is the settings store that CoinComponent, DressingComponent and
            // PlatformComponent read and write through string keys such as "Setting.PlayerCoin".
            Setting = UnityGameFramework.Runtime.GameEntry.GetComponent<SettingComponent>();
            Sound = UnityGameFramework.Runtime.GameEntry.GetComponent<SoundComponent>();
            UI = UnityGameFramework.Runtime.GameEntry.GetComponent<UIComponent>();
            WebRequest = UnityGameFramework.Runtime.GameEntry.GetComponent<WebRequestComponent>();
        }

        //--------------------自定义模块----------------------
        // 自定义数据表组件
        public static BuiltinDataComponent BuiltinData { get; private set; }
        //平台组件
        public static PlatformComponent Platform { get; private set; }
        //服饰组件
        public static DressingComponent Dressing { get; private set; }
        //自定义广告组件
        public static AdComponent Ad { get; private set; }
        //金币组件
        public static CoinComponent Coin { get; private set; }
        // 初始化自定义组件
        private static void InitCustomComponents()
        {
            // PlatformComponent.AllowPlayPlatformAd reads Ad through these properties, and
            // Initialize reads Setting, so Initialize has to run after this Start has assigned
            // them.
            BuiltinData = UnityGameFramework.Runtime.GameEntry.GetComponent<BuiltinDataComponent>();
            Platform = UnityGameFramework.Runtime.GameEntry.GetComponent<PlatformComponent>();
            Dressing = UnityGameFramework.Runtime.GameEntry.GetComponent<DressingComponent>();
            Coin = UnityGameFramework.Runtime.GameEntry.GetComponent<CoinComponent>();
            Ad = UnityGameFramework.Runtime.GameEntry.GetComponent<AdComponent>();
        }

        /// <summary>
        /// Lookups happen in Start, not Awake, so code that reads these properties from its own
        /// Awake sees null, and so may code whose Start runs first.
        /// </summary>
        private void Start()
        {
            InitBuiltinComponents();
            // Custom components come second, so every built-in property is already set by the time
            // they are resolved.
            InitCustomComponents();
        }
    }
}
