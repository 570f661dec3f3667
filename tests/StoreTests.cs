/*
 * Store tests that open the dressing room from the menu and work with four item slots under
 * StoreForm/Items/ItemN. They check prices, button labels, the coin balance, saved settings and
 * the main texture on the player's body. Click invokes a slot handler and then waits 0.2 s so the
 * UI can refresh before the asserts. Saved values are read back through GameEntry.Setting keys,
 * and the last test restarts with keepData to show what persists.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GameEntry = DeformedSteelSpider.GameEntry;

namespace DeformedSteelSpider.Tests
{
    public class StoreTests
    {
        private const string Form = "StoreForm";

        // Menu, store button, then wait until every slot has its row and the player its outfit.
        private static GameSession OpenStore(bool keepData = false)
        {
            var s = new GameSession(editorResourceMode: true, keepData: keepData);
            s.WaitUntil(() => s.Find<MenuForm>("MenuForm") != null);
            s.Call("MenuForm", "OnStoreBtnClick");
            s.WaitUntil(() => Slot(s, 4) != null && Slot(s, 4).GetItemId() == 4 && Outfit(s) != null);
            return s;
        }

        private static StoreItem Slot(GameSession s, int i) => s.Find<StoreItem>(Form + "/Items/Item" + i);

        private static string Button(GameSession s, int i) => s.Find<Text>(Form + "/Items/Item" + i + "/VariableBtn/Text").text;

        /// <summary>
        /// Returns null when the tooltip text is absent, whereas Button throws in that case.
        /// </summary>
        private static string Tooltip(GameSession s) => s.Find<Text>(Form + "/Tooltip/Text")?.text;

        /// <summary>
        /// Null until the player and at least one body renderer exist. Otherwise returns the name
        /// of the first renderer's _MainTex texture.
        /// </summary>
        private static string Outfit(GameSession s)
        {
            Player player = s.Find<Player>("Player");
            if (player == null || player.BodyMeshRenderers == null || player.BodyMeshRenderers.Length == 0)
            {
                return null;
            }

            return player.BodyMeshRenderers[0].material.GetTexture("_MainTex")?.name;
        }

        /// <summary>
        /// Slots default to the buy, equip and unequip handler; try-on is passed explicitly.
        /// </summary>
        private static void Click(GameSession s, int i, string method = "OnVariableButtonClick")
        {
            s.Call(Form + "/Items/Item" + i, method);
            s.Wait(0.2f);
        }

        [Fact]
        public void ShopListsEveryFineryRowWithPriceAndDefaultOwned()
        {
            using (var s = OpenStore())
            {
                // The four slots cost 0, 500, 1000 and 2000. Slot 1 is owned and worn from the
                // start, and the starting balance is 1000.
                Assert.Equal(new[] { "0", "500", "1000", "2000" },
                    new[] { 1, 2, 3, 4 }.Select(i => s.Find<Text>(Form + "/Items/Item" + i + "/CoinText").text));
                Assert.Equal("卸下", Button(s, 1));
                Assert.True(PlayerHost.Find(Form + "/Items/Item1/DressImage").activeSelf);
                Assert.False(PlayerHost.Find(Form + "/Items/Item2/DressImage").activeSelf);
                Assert.Equal("购买", Button(s, 2));
                Assert.Equal("1000", s.Find<Text>(Form + "/CoinText").text);
                Assert.Equal("Finery1", Outfit(s));
                Assert.Equal("Finery1", s.Find<Image>(Form + "/Items/Item1/BgImage/ContentImage").sprite.name);
            }
        }

        [Fact]
        public void TryOnChangesModelTexturesAndDragTurnsIt()
        {
            using (var s = OpenStore())
            {
                Click(s, 3, "OnTryDressBtnClick");
                Assert.Equal("Finery3", Outfit(s));
                Assert.Equal("Finery3_Metallic", s.Find<Player>("Player").BodyMeshRenderers[0].material.GetTexture("_MetallicGlossMap").name);
                // Trying on swaps both the main and metallic textures but does not grant
                // ownership.
                Assert.False(GameEntry.Dressing.HasDress(3));

                Quaternion before = s.Find<Player>("Player").transform.rotation;
                s.Call(Form + "/DragPanel", "OnDrag", "90");
                // A drag of "90" on the drag panel must rotate the player.
                Assert.NotEqual(before, s.Find<Player>("Player").transform.rotation);
            }
        }

        [Fact]
        public void BuyWithEnoughCoinsSavesAndWithoutFails()
        {
            using (var s = OpenStore())
            {
                Click(s, 2);
                // Buying slot 2 for 500 from 1000 leaves 500, saves both the balance and the
                // bought flag, and relabels the button.
                Assert.Equal(500, GameEntry.Coin.CoinCount);
                Assert.Equal(500, GameEntry.Setting.GetInt("Setting.PlayerCoin", 0));
                Assert.True(GameEntry.Setting.GetBool("Setting.PlayerDressing_Buied2", false));
                Assert.Equal("装备", Button(s, 2));
                Assert.Equal("购买成功", Tooltip(s));

                s.Call(Form, "OnTooltipCloseBtnClick");
                Click(s, 4);
                // Slot 4 costs 2000 but only 500 is left, so the purchase fails and the balance
                // and ownership are unchanged.
                Assert.StartsWith("购买失败", Tooltip(s));
                Assert.Equal(500, GameEntry.Coin.CoinCount);
                Assert.Equal("购买", Button(s, 4));
                Assert.False(GameEntry.Dressing.HasDress(4));
            }
        }

        [Fact]
        public void EquipUnequipAndSaveOutfit()
        {
            using (var s = OpenStore())
            {
                Click(s, 2);
                // The first click buys slot 2 and the second equips it. Slot 1's label switches at
                // the same time, since only one finery is worn.
                Click(s, 2);
                Assert.Equal("卸下", Button(s, 2));
                Assert.Equal("装备", Button(s, 1));
                Assert.Equal("Finery2", Outfit(s));
                Assert.Equal(2, GameEntry.Setting.GetInt("Setting.PlayerDressing_DressFinery", 0));

                s.Call(Form, "OnSaveBtnClick");
                Assert.Equal("保存形象成功！", Tooltip(s));

                // Unequipping slot 2 falls back to slot 1's default outfit.
                Click(s, 2);
                Assert.Equal("装备", Button(s, 2));
                Assert.Equal("卸下", Button(s, 1));
                Assert.Equal("Finery1", Outfit(s));
                Assert.Equal(1, GameEntry.Dressing.GetCurrentDressingItem(StoreItemType.Finery));

                Click(s, 3, "OnTryDressBtnClick");
                s.Call(Form, "OnSaveBtnClick");
                // Saving while wearing an unowned try-on fails and keeps the saved finery at 1.
                Assert.StartsWith("保存形象失败", Tooltip(s));
                Assert.Equal(1, GameEntry.Setting.GetInt("Setting.PlayerDressing_DressFinery", 0));
            }
        }

        [Fact]
        public void RewardedVideoAddsCoins()
        {
            using (var s = OpenStore())
            {
                s.Call(Form, "OnAddCoinBtnClick");
                s.WaitUntil(() => GameEntry.Coin.CoinCount > 1000);
                s.Wait(0.1f);
                // A rewarded video adds 500, taking the balance from 1000 to 1500, saved and
                // shown.
                Assert.Equal(1500, GameEntry.Setting.GetInt("Setting.PlayerCoin", 0));
                Assert.Equal("1500", s.Find<Text>(Form + "/CoinText").text);
            }
        }

        [Fact]
        public void BackClosesDressingRoomAndShowsMenu()
        {
            using (var s = OpenStore())
            {
                s.Call(Form, "OnCloseBtnClick");
                s.Wait(0.2f);
                // Closing destroys the store form, the player model and the dressing camera, and
                // returns to the menu.
                Assert.Null(PlayerHost.Find(Form));
                Assert.Null(PlayerHost.Find("Player"));
                Assert.Null(PlayerHost.Find("DressingCamera"));
                Assert.NotNull(s.Find<MenuForm>("MenuForm"));
            }
        }

        [Fact]
        public void OutfitsCoinsAndWornOutfitSurviveRestart()
        {
            using (var s = OpenStore())
            {
                Click(s, 2);
                Click(s, 2);
            }

            // The restarted session reads the same data: slot 2 is still worn, slot 3 is still
            // unowned and the balance stays at 500. The outfit texture is awaited because it may
            // load a few frames after the slots.
            using (var s = OpenStore(keepData: true))
            {
                Assert.Equal("卸下", Button(s, 2));
                Assert.Equal("购买", Button(s, 3));
                Assert.Equal("500", s.Find<Text>(Form + "/CoinText").text);
                s.WaitUntil(() => Outfit(s) == "Finery2");
            }
        }
    }
}
