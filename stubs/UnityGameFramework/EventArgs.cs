// Stand-in for the event args Game Framework's Unity components fire (UnityGameFramework.Runtime.*EventArgs, and
// OpenUIFormSuccessEventArgs, which is global here because the game's files reach it from different imports).
// Each is taken from the ReferencePool by Create and released after dispatch.
using System;
using GameFramework;
using UnityGameFramework.Runtime;

/// <summary>
/// Unlike the library's class, this one has no Duration. Its Create also takes the form and user
/// data directly, not the core framework's event args.
/// </summary>
public sealed class OpenUIFormSuccessEventArgs : GameFramework.Event.GameEventArgs
{
    public static readonly int EventId = typeof(OpenUIFormSuccessEventArgs).GetHashCode();
    public override int Id { get { return EventId; } }
    public UIForm UIForm { get; private set; }
    public object UserData { get; private set; }
    public static OpenUIFormSuccessEventArgs Create(UIForm uiForm, object userData)
    {
        OpenUIFormSuccessEventArgs e = ReferencePool.Acquire<OpenUIFormSuccessEventArgs>();
        e.UIForm = uiForm; e.UserData = userData;
        return e;
    }
    public override void Clear() { UIForm = null; UserData = null; }
}

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// Unlike the library's class, this one carries no Duration or UserData.
    /// </summary>
    public sealed class ShowEntitySuccessEventArgs : GameFramework.Event.GameEventArgs
    {
        public static readonly int EventId = typeof(ShowEntitySuccessEventArgs).GetHashCode();
        public override int Id { get { return EventId; } }
        public Entity Entity { get; private set; }
        public Type EntityLogicType { get; private set; }
        public static ShowEntitySuccessEventArgs Create(Entity entity, Type entityLogicType)
        {
            ShowEntitySuccessEventArgs e = ReferencePool.Acquire<ShowEntitySuccessEventArgs>();
            e.Entity = entity; e.EntityLogicType = entityLogicType;
            return e;
        }
        public override void Clear() { Entity = null; EntityLogicType = null; }
    }

    /// <summary>
    /// The library's class also carries the entity id, logic type, asset name, group name and user
    /// data; this one keeps only the message.
    /// </summary>
    public sealed class ShowEntityFailureEventArgs : GameFramework.Event.GameEventArgs
    {
        public static readonly int EventId = typeof(ShowEntityFailureEventArgs).GetHashCode();
        public override int Id { get { return EventId; } }
        public string ErrorMessage { get; private set; }
        public static ShowEntityFailureEventArgs Create(string errorMessage)
        {
            ShowEntityFailureEventArgs e = ReferencePool.Acquire<ShowEntityFailureEventArgs>();
            e.ErrorMessage = errorMessage;
            return e;
        }
        public override void Clear() { ErrorMessage = null; }
    }

    /// <summary>
    /// Unlike the library's class, this one has no Duration, and neither do the config and
    /// dictionary success args below.
    /// </summary>
    public sealed class LoadDataTableSuccessEventArgs : GameFramework.Event.GameEventArgs
    {
        public static readonly int EventId = typeof(LoadDataTableSuccessEventArgs).GetHashCode();
        public override int Id { get { return EventId; } }
        public string DataTableAssetName { get; private set; }
        public object UserData { get; private set; }
        public static LoadDataTableSuccessEventArgs Create(string dataTableAssetName, object userData)
        {
            LoadDataTableSuccessEventArgs e = ReferencePool.Acquire<LoadDataTableSuccessEventArgs>();
            e.DataTableAssetName = dataTableAssetName; e.UserData = userData;
            return e;
        }
        public override void Clear() { DataTableAssetName = null; UserData = null; }
    }

    public sealed class LoadDataTableFailureEventArgs : GameFramework.Event.GameEventArgs
    {
        public static readonly int EventId = typeof(LoadDataTableFailureEventArgs).GetHashCode();
        public override int Id { get { return EventId; } }
        public string DataTableAssetName { get; private set; }
        public string ErrorMessage { get; private set; }
        public object UserData { get; private set; }
        public static LoadDataTableFailureEventArgs Create(string dataTableAssetName, string errorMessage, object userData)
        {
            LoadDataTableFailureEventArgs e = ReferencePool.Acquire<LoadDataTableFailureEventArgs>();
            e.DataTableAssetName = dataTableAssetName; e.ErrorMessage = errorMessage; e.UserData = userData;
            return e;
        }
        public override void Clear() { DataTableAssetName = null; ErrorMessage = null; UserData = null; }
    }

    public sealed class LoadConfigSuccessEventArgs : GameFramework.Event.GameEventArgs
    {
        public static readonly int EventId = typeof(LoadConfigSuccessEventArgs).GetHashCode();
        public override int Id { get { return EventId; } }
        public string ConfigAssetName { get; private set; }
        public object UserData { get; private set; }
        public static LoadConfigSuccessEventArgs Create(string configAssetName, object userData)
        {
            LoadConfigSuccessEventArgs e = ReferencePool.Acquire<LoadConfigSuccessEventArgs>();
            e.ConfigAssetName = configAssetName; e.UserData = userData;
            return e;
        }
        public override void Clear() { ConfigAssetName = null; UserData = null; }
    }

    public sealed class LoadConfigFailureEventArgs : GameFramework.Event.GameEventArgs
    {
        public static readonly int EventId = typeof(LoadConfigFailureEventArgs).GetHashCode();
        public override int Id { get { return EventId; } }
        public string ConfigAssetName { get; private set; }
        public string ErrorMessage { get; private set; }
        public object UserData { get; private set; }
        public static LoadConfigFailureEventArgs Create(string configAssetName, string errorMessage, object userData)
        {
            LoadConfigFailureEventArgs e = ReferencePool.Acquire<LoadConfigFailureEventArgs>();
            e.ConfigAssetName = configAssetName; e.ErrorMessage = errorMessage; e.UserData = userData;
            return e;
        }
        public override void Clear() { ConfigAssetName = null; ErrorMessage = null; UserData = null; }
    }

    public sealed class LoadDictionarySuccessEventArgs : GameFramework.Event.GameEventArgs
    {
        public static readonly int EventId = typeof(LoadDictionarySuccessEventArgs).GetHashCode();
        public override int Id { get { return EventId; } }
        public string DictionaryAssetName { get; private set; }
        public object UserData { get; private set; }
        public static LoadDictionarySuccessEventArgs Create(string dictionaryAssetName, object userData)
        {
            LoadDictionarySuccessEventArgs e = ReferencePool.Acquire<LoadDictionarySuccessEventArgs>();
            e.DictionaryAssetName = dictionaryAssetName; e.UserData = userData;
            return e;
        }
        public override void Clear() { DictionaryAssetName = null; UserData = null; }
    }

    public sealed class LoadDictionaryFailureEventArgs : GameFramework.Event.GameEventArgs
    {
        public static readonly int EventId = typeof(LoadDictionaryFailureEventArgs).GetHashCode();
        public override int Id { get { return EventId; } }
        public string DictionaryAssetName { get; private set; }
        public string ErrorMessage { get; private set; }
        public object UserData { get; private set; }
        public static LoadDictionaryFailureEventArgs Create(string dictionaryAssetName, string errorMessage, object userData)
        {
            LoadDictionaryFailureEventArgs e = ReferencePool.Acquire<LoadDictionaryFailureEventArgs>();
            e.DictionaryAssetName = dictionaryAssetName; e.ErrorMessage = errorMessage; e.UserData = userData;
            return e;
        }
        public override void Clear() { DictionaryAssetName = null; ErrorMessage = null; UserData = null; }
    }

    /// <summary>
    /// Unlike the library's class, this one has no SerialId or WebRequestUri, so a handler can tell
    /// responses apart only by their user data; the failure args below lack them too.
    /// </summary>
    public sealed class WebRequestSuccessEventArgs : GameFramework.Event.GameEventArgs
    {
        public static readonly int EventId = typeof(WebRequestSuccessEventArgs).GetHashCode();
        public override int Id { get { return EventId; } }
        private byte[] m_WebResponseBytes;
        public byte[] GetWebResponseBytes() { return m_WebResponseBytes; }
        public object UserData { get; private set; }
        public static WebRequestSuccessEventArgs Create(byte[] webResponseBytes, object userData)
        {
            WebRequestSuccessEventArgs e = ReferencePool.Acquire<WebRequestSuccessEventArgs>();
            e.m_WebResponseBytes = webResponseBytes; e.UserData = userData;
            return e;
        }
        public override void Clear() { m_WebResponseBytes = null; UserData = null; }
    }

    public sealed class WebRequestFailureEventArgs : GameFramework.Event.GameEventArgs
    {
        public static readonly int EventId = typeof(WebRequestFailureEventArgs).GetHashCode();
        public override int Id { get { return EventId; } }
        public string ErrorMessage { get; private set; }
        public object UserData { get; private set; }
        public static WebRequestFailureEventArgs Create(string errorMessage, object userData)
        {
            WebRequestFailureEventArgs e = ReferencePool.Acquire<WebRequestFailureEventArgs>();
            e.ErrorMessage = errorMessage; e.UserData = userData;
            return e;
        }
        public override void Clear() { ErrorMessage = null; UserData = null; }
    }
}
