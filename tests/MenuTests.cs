/*
 * Tests for the main menu. Each boots a session, waits for MenuForm, calls button handlers by
 * name, and checks procedure state, settings, sprite names and captured log lines. Sessions built
 * without editorResourceMode go through the version check, which fails when no server answers or
 * reads a version file served by a local HttpListener. The platform passed by name changes the
 * title, ad prompts and unlock tips. A second session with keepData checks what persists across a
 * restart.
 */
using System.IO;
using System.Net;
using System.Threading.Tasks;
using DeformedSteelSpider;
using PublicComponentCenter;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;
using Xunit;
using GameEntry = DeformedSteelSpider.GameEntry;

namespace DeformedSteelSpider.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Find is called a second time after the wait because WaitUntil returns nothing.
        /// </summary>
        private static MenuForm OpenMenu(GameSession s)
        {
            s.WaitUntil(() => s.Find<MenuForm>("MenuForm") != null);
            return s.Find<MenuForm>("MenuForm");
        }

        /// <summary>
        /// activeInHierarchy is false when any parent is inactive, so a child of a hidden form
        /// reads as inactive. A missing object also reads as inactive.
        /// </summary>
        private static bool Active(string path)
        {
            GameObject go = PlayerHost.Find(path);
            return go != null && go.activeInHierarchy;
        }

        /// <summary>
        /// The class constraint allows the is check against any procedure type.
        /// </summary>
        private static bool InProcedure<T>() where T : class => GameEntry.Procedure.CurrentProcedure is T;

        [Fact]
        public void StartWithoutVersionServerReachesMenuWithMusic()
        {
            using (var s = new GameSession())
            {
                OpenMenu(s);
                Assert.True(s.Logged("Check version failure"));
                Assert.True(InProcedure<ProcedureMenu>());
                Assert.Equal("TitleSteelSpider", s.Find<Image>("MenuForm/Title").sprite.name);
                Assert.True(s.Logged("Sound Music: Assets/GameMain/Music/"));
                Assert.Equal(PlatformType.Oppo, GameEntry.Platform.CurrentPlatformType);
            }
        }

        [Fact]
        public void StartWithVersionServerOpensUpdateUrlThenMenu()
        {
            // Listens on localhost port 18080 and answers every request, whatever its path, with
            // the bytes of the stub version.json. The loop runs on a background task blocked in
            // GetContext.
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add("http://localhost:18080/");
                listener.Start();
                byte[] body = File.ReadAllBytes(Path.Combine(PlayerHost.AssetRoot, "stubs/VersionServer/version.json"));
                Task.Run(() =>
                {
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                });
                using (var s = new GameSession("HuaWei"))
                {
                    OpenMenu(s);
                    // With a reachable version server the launcher logs an OpenURL call to the
                    // update page instead of a failure. The title sprite differs from the default
                    // platform's.
                    Assert.True(s.Logged("Application.OpenURL http://localhost:18080/update.html"));
                    Assert.False(s.Logged("Check version failure"));
                    Assert.Equal("TitleSpaceTravel", s.Find<Image>("MenuForm/Title").sprite.name);
                }
            }
        }

        [Fact]
        public void MusicButtonStopsAndPlaysWithIcon()
        {
            using (var s = new GameSession(editorResourceMode: true))
            {
                MenuForm menu = OpenMenu(s);
                // The first tap stops the background music, sets the "Sound" group volume to 0 and
                // switches the icon. The second tap sets the volume back to 1.
                s.Call("MenuForm", "OnMusicBtnClick");
                Assert.Equal("MusicOff", menu.MusicImage.sprite.name);
                Assert.True(s.Logged("Sound stopped: Assets/GameMain/Music/BgMusic.mp3"));
                Assert.Equal(0f, GameEntry.Sound.GetSoundGroup("Sound").Volume);
                s.Call("MenuForm", "OnMusicBtnClick");
                Assert.Equal("MusicOn", menu.MusicImage.sprite.name);
                Assert.Equal(1f, GameEntry.Sound.GetSoundGroup("Sound").Volume);
            }
        }

        [Fact]
        public void GiftsGrantTheirSettingAndHideAfterThird()
        {
            using (var s = new GameSession(editorResourceMode: true))
            {
                OpenMenu(s);
                // The gifts are shown in a fixed order of three. Opening the package grants the
                // current gift's setting and moves on to the next gift. Closing moves on without
                // granting, so Skill2, which belongs to the skipped gift, stays false. Opening the
                // third gift hides the Gifts panel.
                s.Call("MenuForm", "OnStartGiftBtnClick");
                Assert.Equal("惊雷斩", s.Find<Text>("MenuForm/Gifts/Text").text);
                s.Call("MenuForm", "OnOpenGiftPackageBtnClick");
                s.WaitUntil(() => GameEntry.Setting.GetBool("Setting.Skill1", false));
                Assert.Equal("雷霆万钧", s.Find<Text>("MenuForm/Gifts/Text").text);
                s.Call("MenuForm", "OnCloseGiftBtnClick");
                Assert.Equal("装甲变身", s.Find<Text>("MenuForm/Gifts/Text").text);
                s.Call("MenuForm", "OnOpenGiftPackageBtnClick");
                s.WaitUntil(() => GameEntry.Setting.GetBool("Setting.Deformation", false));
                Assert.False(Active("MenuForm/Gifts"));
                Assert.False(GameEntry.Setting.GetBool("Setting.Skill2", false));
            }
        }

        [Fact]
        public void SurvivalVideoUnlocksAndEntersSurvival()
        {
            using (var s = new GameSession(editorResourceMode: true))
            {
                OpenMenu(s);
                Assert.True(Active("MenuForm/Tips"));
                Assert.True(Active("MenuForm/MoreGameBtn"));
                // A second tap before the video comes back listens for the one unlock once.
                s.Call("MenuForm", "OnSurvivalGameBtnClick");
                s.Call("MenuForm", "OnSurvivalGameBtnClick");
                s.WaitUntil(() => InProcedure<ProcedureMain>());
                s.Wait(0.2f);
                Assert.False(s.Logged("Exception"));
                Assert.True(GameEntry.Setting.GetBool("Setting.IsUnlock", false));
                Assert.Equal((int)GameMode.Survival, GameEntry.DataNode.GetData<VarInt>("GameMode").Value);
            }
            // The restarted session reuses the same data directory, so the unlock persists. The
            // tips are hidden and entering survival shows no rewarded video.
            using (var s = new GameSession(editorResourceMode: true, keepData: true))
            {
                OpenMenu(s);
                Assert.False(Active("MenuForm/Tips"));
                s.Call("MenuForm", "OnSurvivalGameBtnClick");
                s.WaitUntil(() => InProcedure<ProcedureMain>());
                Assert.False(s.Logged("rewarded video shown"));
                Assert.False(s.Logged("Exception"));
            }
        }

        [Fact]
        public void VideoBadgesShowOnLockedOppoFreeApp()
        {
            using (var s = new GameSession(editorResourceMode: true))
            {
                // IsFreeApp is set before the menu opens so the form sees it when it lays out its
                // buttons. The default platform then shows a video badge on the locked survival
                // button.
                s.Find<AdComponent>("Ad").IsFreeApp = true;
                OpenMenu(s);
                s.Wait(0.2f);
                Assert.True(Active("MenuForm/SurvivalBtn/VideoIcon"));
            }
        }

        [Fact]
        public void HuaWeiMenuShowsInterstitialAndUnlockTips()
        {
            using (var s = new GameSession("HuaWei", editorResourceMode: true))
            {
                OpenMenu(s);
                s.WaitUntil(() => s.Find<TipsForm>("TipsForm") != null);
                s.Wait(0.1f);
                // On this platform the video badge and the more-games button stay hidden. The
                // TipsForm confirm button unlocks survival, closes the tips and enters the
                // Survival mode.
                Assert.False(Active("MenuForm/SurvivalBtn/VideoIcon"));
                Assert.False(Active("MenuForm/MoreGameBtn"));
                Assert.Equal("确认观看", s.Find<Text>("TipsForm/SureBtn/Text").text);
                s.Call("TipsForm", "OnSureBtnClick");
                s.WaitUntil(() => GameEntry.Setting.GetBool("Setting.IsUnlock", false));
                Assert.False(Active("TipsForm"));
                s.WaitUntil(() => InProcedure<ProcedureMain>());
                Assert.Equal((int)GameMode.Survival, GameEntry.DataNode.GetData<VarInt>("GameMode").Value);
            }
        }

        [Fact]
        public void StartButtonPicksLevelAndStartsSimpleGameOnThatRow()
        {
            using (var s = new GameSession(editorResourceMode: true))
            {
                OpenMenu(s);
                s.Call("MenuForm", "OnStartGameBtnClick");
                s.WaitUntil(() => s.Find<LevelForm>("LevelForm") != null);
                // Opening level select hides MenuForm, and the back button brings it back.
                Assert.False(Active("MenuForm"));
                s.Call("LevelForm", "OnBackBtnClick");
                OpenMenu(s);
                // The survival video still pending when the menu closes unlocks without entering survival.
                s.Call("MenuForm", "OnSurvivalGameBtnClick");
                s.Call("MenuForm", "OnStartGameBtnClick");
                s.WaitUntil(() => s.Find<LevelForm>("LevelForm") != null);
                s.Call("LevelForm", "OnLevelBtnClick", "2");
                s.WaitUntil(() => InProcedure<ProcedureMain>());
                ProcedureMain main = (ProcedureMain)GameEntry.Procedure.CurrentProcedure;
                Assert.IsType<SimpleGame>(main.CurrentGame);
                Assert.Equal(2, main.CurrentGame.CurrentLevel);
                s.Wait(0.2f);
                Assert.True(GameEntry.Setting.GetBool("Setting.IsUnlock", false));
                Assert.False(s.Logged("Exception"));
            }
        }

        [Fact]
        public void ExitPrivacyPolicyAndCustomerServiceGoThroughAdSdk()
        {
            using (var s = new GameSession(editorResourceMode: true))
            {
                OpenMenu(s);
                s.Call("MenuForm", "OnPrivacypolicy");
                // Both links are handled through the ad SDK, whose requests appear in the log. The
                // exit button sets the host's QuitRequested flag.
                Assert.True(s.Logged("ad-sdk.example/privacy-policy"));
                s.Call("MenuForm", "Oncontactservice");
                Assert.True(s.Logged("ad-sdk.example/customer-service"));
                s.Call("MenuForm", "OnExitGameBtnClick");
                Assert.True(PlayerHost.QuitRequested);
            }
        }
    }
}
