// Stand-in for Game Framework's resource component (UnityGameFramework.Runtime.ResourceComponent, LoadAssetCallbacks):
// an asset is loaded from Assets/ through the engine host on a later frame and handed to the success callback; a
// missing asset only logs a warning (the game passes no failure callback).
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public delegate void LoadAssetSuccessCallback(string assetName, object asset, float duration, object userData);

    public sealed class LoadAssetCallbacks
    {
        public LoadAssetCallbacks(LoadAssetSuccessCallback loadAssetSuccessCallback)
        {
            LoadAssetSuccessCallback = loadAssetSuccessCallback;
        }

        public LoadAssetSuccessCallback LoadAssetSuccessCallback { get; private set; }
    }

    public sealed class ResourceComponent : GameFrameworkComponent
    {
        private readonly LaterFrame m_Loads = new LaterFrame();

        public void LoadAsset(string assetName, LoadAssetCallbacks loadAssetCallbacks, object userData = null)
        {
            float startTime = Time.time;
            m_Loads.Add(() =>
            {
                Object asset = PlayerHost.LoadAsset(assetName);
                if (asset == null)
                {
                    GameFramework.Log.Warning("Can not load asset '{0}'.", assetName);
                    return;
                }
                loadAssetCallbacks.LoadAssetSuccessCallback(assetName, asset, Time.time - startTime, userData);
            });
        }

        private void Update()
        {
            m_Loads.Run();
        }
    }
}
