// Test harness: one game session on the stand-in player (boot the launcher prefab, step frames, call, find, read the log).
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DeformedSteelSpider.Tests
{
    /// <summary>
    /// Each instance boots the shared static PlayerHost in its constructor and resets it in
    /// Dispose, so two sessions must never be alive at once. That is why the assembly turns off
    /// xUnit test parallelization.
    /// </summary>
    public sealed class GameSession : IDisposable
    {
        /// <summary>
        /// Static so that a later session built with keepData can reopen the same directory. It is
        /// null until the first session is constructed.
        /// </summary>
        private static string s_DataPath;

        // platform: a PlatformType member name for PlatformComponent; editorResourceMode skips the version check;
        // keepData reuses the previous session's persistent data (a restart).
        public GameSession(string platform = null, bool editorResourceMode = false, bool keepData = false)
        {
            // A new directory is made unless keepData is set and one already exists, so keepData
            // on the very first session still gets a fresh one. The previous directory is deleted
            // first.
            if (!keepData || s_DataPath == null)
            {
                if (s_DataPath != null && Directory.Exists(s_DataPath)) Directory.Delete(s_DataPath, true);
                // The "N" format gives 32 hex digits with no dashes, which yields a unique folder
                // name under the system temp path.
                s_DataPath = Path.Combine(Path.GetTempPath(), "dss-test-" + Guid.NewGuid().ToString("N"));
            }
            // Builds outside the checkout (--artifacts-path) find the assets beside this source file.
            if (PlayerHost.AssetRoot == null) PlayerHost.AssetRoot = Path.GetDirectoryName(Path.GetDirectoryName(SourceFile()));
            // These host settings are assigned before Boot so they are already in place when the
            // player starts.
            PlayerHost.PersistentDataPath = s_DataPath;
            PlayerHost.Echo = false;
            PlayerHost.Boot(beforeAwake: root =>
            {
                // The true argument also searches inactive children. The platform string must be a
                // member name of PlatformType, or Enum.Parse inside SetField throws.
                if (platform != null) SetField(root.GetComponentInChildren<PlatformComponent>(true), typeof(PlatformType), platform);
                if (editorResourceMode) SetField(root.GetComponentInChildren<UnityGameFramework.Runtime.BaseComponent>(true), typeof(bool), "m_EditorResourceMode");
            });
        }

        /// <summary>
        /// CallerFilePath makes the compiler supply this source file's own path when no argument is
        /// given.
        /// </summary>
        private static string SourceFile([CallerFilePath] string path = null) => path;

        /// <summary>
        /// Walks from the runtime type up through each base type, looking only at fields declared
        /// at that level. For bool, value is a field name and that field is set to true. For any
        /// other type, the first field whose type equals type receives Enum.Parse(type, value), so
        /// type must be an enum. If nothing matches on any level, it throws.
        /// </summary>
        private static void SetField(object target, Type type, string value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (type == typeof(bool) && f.Name == value) { f.SetValue(target, true); return; }
                    if (type != typeof(bool) && f.FieldType == type) { f.SetValue(target, Enum.Parse(type, value)); return; }
                }
            throw new InvalidOperationException($"{target.GetType().Name}: no field for {value}");
        }

        public void Wait(float seconds) => PlayerHost.Wait(seconds);

        /// <summary>
        /// The condition is checked before each Step, so a condition that is already true returns
        /// without advancing a frame. The deadline is measured in Time.time, so maxSeconds counts
        /// game time advanced by Step. On timeout the failure message quotes at most the last 20
        /// log lines: with 5 lines that is GetRange(0, 5), with 50 lines GetRange(30, 20).
        /// </summary>
        public void WaitUntil(Func<bool> cond, float maxSeconds = 30)
        {
            double end = Time.time + maxSeconds;
            while (!cond())
            {
                if (Time.time >= end)
                    Assert.Fail($"Condition not met within {maxSeconds}s. Last log:\n" +
                        string.Join("\n", PlayerHost.LogLines.GetRange(Math.Max(0, PlayerHost.LogLines.Count - 20), Math.Min(20, PlayerHost.LogLines.Count))));
                PlayerHost.Step();
            }
        }

        public bool Call(string path, string method, string arg = null) => PlayerHost.Call(path, method, arg);

        public T Find<T>(string path) where T : Component
        {
            GameObject go = PlayerHost.Find(path);
            // Returns null instead of throwing when the object is absent, which lets tests poll
            // for forms opening or closing.
            return go != null ? go.GetComponent<T>() : null;
        }

        public string Show() => UnityPlayer.PlayerCommands.Execute("show");

        /// <summary>
        /// Substring match over every line captured so far, so a message from any earlier frame
        /// counts.
        /// </summary>
        public bool Logged(string fragment) => PlayerHost.LogLines.Exists(l => l != null && l.Contains(fragment));

        /// <summary>
        /// The temp data directory is left in place, so a following keepData session can reuse it.
        /// </summary>
        public void Dispose() => PlayerHost.Reset();
    }
}
