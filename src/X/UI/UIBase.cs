/*
 * Base class for panels: Appear and DisAppear only switch the panel's own GameObject on or off.
 */
using UnityEngine;

namespace X.UI
{
    /// <summary>
    /// 面板基类：显示与隐藏面板
    /// </summary>
    public class UIBase : MonoBehaviour
    {
        public void Appear()
        {
            gameObject.SetActive(true);
        }

        public void DisAppear()
        {
            gameObject.SetActive(false);
        }
    }
}
