// Stand-in for Game Framework's UI (UnityGameFramework.Runtime.UIComponent, UIForm, UIFormLogic, UIGroupHelperBase):
// OpenUIForm instantiates a form prefab under its group object on a later frame (one instance per asset while it is
// in use; a closed form stays inactive and is reused at once), calls OnInit once and OnOpen each open, and fires
// OpenUIFormSuccessEventArgs;
// CloseUIForm calls OnClose; open forms get OnUpdate every frame.
using System.Collections.Generic;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public sealed class UIForm : MonoBehaviour
    {
        public string UIFormAssetName { get; internal set; }
        public UIFormLogic Logic { get; internal set; }
    }

    public abstract class UIFormLogic : LogicBase
    {
        public UIForm UIForm { get; internal set; }

        protected internal virtual void OnOpen(object userData) { SetAvailable(true); }

        protected internal virtual void OnClose(object userData) { SetAvailable(false); }
    }

    public abstract class UIGroupHelperBase : MonoBehaviour
    {
        public abstract void SetDepth(int depth);
    }

    public sealed class UIComponent : GameFrameworkComponent
    {
        [SerializeField]
        private string[] m_UIGroupNames = null;

        [SerializeField]
        private string m_UIGroupHelperTypeName = "DeformedSteelSpider.UGuiGroupHelper";

        private readonly List<UIGroup> m_Groups = new List<UIGroup>();
        private readonly List<UIForm> m_OpenForms = new List<UIForm>();
        private readonly List<UIForm> m_ClosedForms = new List<UIForm>();
        private readonly LaterFrame m_Loads = new LaterFrame();
        private int m_Serial;

        protected override void Awake()
        {
            base.Awake();
            if (m_UIGroupNames != null)
            {
                foreach (string name in m_UIGroupNames)
                {
                    GetOrAddGroup(name);
                }
            }
        }

        // A closed instance of the asset opens at once; otherwise the prefab loads and opens on a later frame, as an
        // asynchronous asset load would.
        public int OpenUIForm(string uiFormAssetName, string uiGroupName, object userData = null)
        {
            int serialId = ++m_Serial;
            // An unknown group is created here, unlike the library, which throws when the named
            // group does not exist.
            UIGroup group = GetOrAddGroup(uiGroupName);
            UIForm uiForm = m_ClosedForms.Find(f => f.UIFormAssetName == uiFormAssetName);
            if (uiForm != null)
            {
                m_ClosedForms.Remove(uiForm);
                uiForm.transform.SetParent(group.Helper.transform, false);
                Open(uiForm, false, userData);
                return serialId;
            }
            m_Loads.Add(() =>
            {
                GameObject prefab = PlayerHost.LoadAsset(uiFormAssetName) as GameObject;
                if (prefab == null)
                {
                    // A missing prefab only logs a warning here, while the library fires
                    // OpenUIFormFailureEventArgs instead.
                    GameFramework.Log.Warning("Can not load UI form asset '{0}'.", uiFormAssetName);
                    return;
                }
                GameObject instance = Instantiate(prefab, group.Helper.transform);
                uiForm = instance.GetOrAddComponent<UIForm>();
                uiForm.UIFormAssetName = uiFormAssetName;
                uiForm.Logic = instance.GetComponent<UIFormLogic>();
                uiForm.Logic.UIForm = uiForm;
                Open(uiForm, true, userData);
            });
            return serialId;
        }

        private void Open(UIForm uiForm, bool isNewInstance, object userData)
        {
            m_OpenForms.Add(uiForm);
            if (isNewInstance)
            {
                uiForm.Logic.OnInit(userData);
            }
            uiForm.Logic.OnOpen(userData);
            GameEntry.GetComponent<EventComponent>().Fire(this, OpenUIFormSuccessEventArgs.Create(uiForm, userData));
        }

        public void CloseUIForm(UIForm uiForm, object userData = null)
        {
            if (!m_OpenForms.Remove(uiForm))
            {
                GameFramework.Log.Warning("UI form '{0}' is not open.", uiForm == null ? "null" : uiForm.UIFormAssetName);
                return;
            }
            uiForm.Logic.OnClose(userData);
            m_ClosedForms.Add(uiForm);
        }

        // A group named nowhere in the prefab is made on demand, one depth above the last.
        private UIGroup GetOrAddGroup(string uiGroupName)
        {
            UIGroup group = m_Groups.Find(g => g.Name == uiGroupName);
            if (group != null)
            {
                return group;
            }
            GameObject groupObject = new GameObject("UI Group - " + uiGroupName);
            groupObject.transform.SetParent(transform, false);
            System.Type helperType = TypeFinder.Find(m_UIGroupHelperTypeName);
            if (helperType == null)
            {
                throw new System.Exception("Can not find UI group helper type '" + m_UIGroupHelperTypeName + "'.");
            }
            group = new UIGroup(uiGroupName, m_Groups.Count, (UIGroupHelperBase)groupObject.AddComponent(helperType));
            m_Groups.Add(group);
            group.Helper.SetDepth(group.Depth);
            return group;
        }

        private void Update()
        {
            m_Loads.Run();
            LogicBase.UpdateAll(m_OpenForms, f => f.Logic);
        }

        private sealed class UIGroup
        {
            public UIGroup(string name, int depth, UIGroupHelperBase helper)
            {
                Name = name;
                Depth = depth;
                Helper = helper;
            }

            public string Name { get; private set; }
            public int Depth { get; private set; }
            public UIGroupHelperBase Helper { get; private set; }
        }
    }
}
