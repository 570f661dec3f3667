/*
 * Holds the player's coin balance, loads it once from the settings store and writes it back after
 * every change. Update polls each frame until GameEntry.Setting exists, then reads
 * "Setting.PlayerCoin" with a default of 1000 and stops polling. AddCoin, ReduceCoin and
 * AddPlayerCoin each end in RefreshCount, so the stored value follows CoinCount after every
 * change.
 */
using GameFramework;
using GameFramework.DataTable;
using GameFramework.Event;
using GameFramework.UI;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace DeformedSteelSpider
{
    public class CoinComponent : GameFrameworkComponent
    {
        [SerializeField]
        private bool _isInitCompleted;
        public int CoinCount { get; private set; }
        protected override void Awake()
        {
            base.Awake();
            _isInitCompleted = false;
        }

        private void Start()
        {
        }

        private void Update()
        {
            // Once the balance has been loaded, later frames return here and do nothing.
            if (_isInitCompleted)
            {
                return;
            }
            // GameEntry assigns its static properties in its own Start, so early frames can see
            // null here and simply try again next frame.
            if (GameEntry.Setting==null)
            {
                return;
            }

            CoinCount = GameEntry.Setting.GetInt("Setting.PlayerCoin", 1000);
            _isInitCompleted = true;
        }

        /// <summary>
        /// 增加一定量的金币
        /// </summary>
        /// <param name="coinCount"></param>
        /// <returns>返回增加后的总金币数</returns>
        public int AddCoin(int coinCount)
        {
            CoinCount += coinCount;
            RefreshCount();
            return CoinCount;
        }

        /// <summary>
        /// 依据玩家的排名增加相应的金币
        /// </summary>
        /// <param name="ranking"></param>
        /// <returns>返回增加后的总金币数</returns>
        public int AddPlayerCoin(int ranking)
        {
            return AddCoin(CalculatTheAmountOfCoin(ranking));
        }

        /// <summary>
        /// 减少一定量的金币
        /// </summary>
        /// <param name="coinCount"></param>
        /// <returns>返回减少后的总金币数</returns>
        public int ReduceCoin(int coinCount)
        {
            CoinCount -= coinCount;
            RefreshCount();
            return CoinCount;
        }
        /// <summary>
        /// 保存金币数。
        /// </summary>
        public void RefreshCount()
        {
            GameEntry.Setting.SetInt("Setting.PlayerCoin", CoinCount);
        }

        /// <summary>
        /// 依据排名计算金币的数额。公式：1000 - 40 * ranking + 90
        /// </summary>
        /// <param name="ranking"></param>
        /// <returns></returns>
        public int CalculatTheAmountOfCoin(int ranking)
        {
            // Worked: ranking 1 gives 1000 - 40 + 90 = 1050 and ranking 3 gives 970. Each step
            // down in rank costs 40, so the result stays positive up to ranking 27 (10).
            return 1000 - 40 * ranking + 90;
        }
    }
}
