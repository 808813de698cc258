/*
 * Page whose only behaviour is BackHome, which hides it and shows the HomeUI page again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using X.Tools;
using X.UI;

/// <summary>
/// 进出楼
/// </summary>
public class InOutUI : UIBase
{

    void Start()
    {
    }


    void Update()
    {

    }
    /// <summary>
    /// 返回主页
    /// </summary>
    public void BackHome()
    {
        DisAppear();
        XSingleton<UIManager>.Instance.GetUI<HomeUI>().Appear();
    }
}
