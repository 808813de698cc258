/*
 * Finds a panel by its class's simple name among all UIBase components, inactive ones included,
 * and caches each hit so later calls skip the search. A miss returns null and is searched for
 * again on the next call. The generic form casts the result.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace X.UI
{
    /// <summary>
    /// 面板管理：按类名查找场景中的面板，未激活的也能找到，找到后缓存
    /// </summary>
    public class UIManager
    {
        private readonly Dictionary<string, UIBase> uis = new Dictionary<string, UIBase>();

        private UIManager()
        {
        }

        public UIBase GetUI(string name)
        {
            if (!uis.TryGetValue(name, out UIBase ui))
            {
                ui = Object.FindObjectsOfType<UIBase>(true).FirstOrDefault(u => u.GetType().Name == name);
                if (ui != null)
                    uis[name] = ui;
            }
            return ui;
        }

        public T GetUI<T>() where T : UIBase
        {
            return (T)GetUI(typeof(T).Name);
        }
    }
}
