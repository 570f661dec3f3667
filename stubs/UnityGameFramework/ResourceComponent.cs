// Stand-in for Game Framework's resource component (UnityGameFramework.Runtime.ResourceComponent, LoadAssetCallbacks):
// an asset is loaded from Assets/ through the engine host on a later frame and handed to the callbacks.
using System.IO;
using GameFramework.Resource;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public delegate void LoadAssetSuccessCallback(string assetName, object asset, float duration, object userData);
    public delegate void LoadAssetFailureCallback(string assetName, LoadResourceStatus status, string errorMessage, object userData);

    public sealed class LoadAssetCallbacks
    {
        public LoadAssetCallbacks(LoadAssetSuccessCallback loadAssetSuccessCallback, LoadAssetFailureCallback loadAssetFailureCallback = null)
        {
            LoadAssetSuccessCallback = loadAssetSuccessCallback;
            LoadAssetFailureCallback = loadAssetFailureCallback;
        }

        public LoadAssetSuccessCallback LoadAssetSuccessCallback { get; private set; }
        public LoadAssetFailureCallback LoadAssetFailureCallback { get; private set; }
    }

    public sealed class ResourceComponent : GameFrameworkComponent
    {
        private readonly LaterFrame m_Loads = new LaterFrame();

        public bool HasAsset(string assetName)
        {
            return File.Exists(Path.Combine(PlayerHost.AssetRoot, assetName));
        }

        public void LoadAsset(string assetName, LoadAssetCallbacks loadAssetCallbacks, object userData = null)
        {
            float startTime = Time.time;
            m_Loads.Add(() =>
            {
                Object asset = PlayerHost.LoadAsset(assetName);
                if (asset == null)
                {
                    string errorMessage = "Can not load asset '" + assetName + "'.";
                    GameFramework.Log.Warning(errorMessage);
                    if (loadAssetCallbacks.LoadAssetFailureCallback != null)
                    {
                        loadAssetCallbacks.LoadAssetFailureCallback(assetName, LoadResourceStatus.NotExist, errorMessage, userData);
                    }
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
