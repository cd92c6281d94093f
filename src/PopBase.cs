using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


/// <summary>
/// 弹窗基类,用于处理各种弹窗可以公用的功能
/// </summary>
public class PopBase : MonoBehaviour{

    /// <summary>
    /// 该弹窗被调用的传入参数 in
    /// </summary>
    public object args;

    /// <summary>
    /// 关闭按钮
    /// </summary>
    public Button CloseButton;

    /// <summary>
    /// 是否已初始化
    /// </summary>
    [System.NonSerialized]
    [HideInInspector]
    public bool isInit = false;

    /// <summary>
    /// 动画启动时间
    /// </summary>
    protected float animationStartTime = 0.2f;

    /// <summary>
    /// 动画结束时间
    /// </summary>
    protected float animationEndTime = 0.1f;



    /// <summary>
    /// 初始化弹窗
    /// </summary>
    public virtual void Initialize(){
        isInit = true;
    }


    /// <summary>
    /// 显示prefab
    /// </summary>
    public virtual void Show(object arg = null){

    }

    /// <summary>
    /// Scales to 1.02 over animationStartTime, then back to 1 over animationEndTime, which is 0.3 s
    /// with the defaults. The position and rotation reset and the activation only happen once the
    /// sequence completes.
    /// </summary>
    protected virtual void ShowAnimation(){
        RectTransform thisTrans = GetComponent<RectTransform>();
        if(thisTrans!=null){
            Sequence seqA = DOTween.Sequence();
            seqA.Append(thisTrans.DOScale(new Vector3(1.02f, 1.02f, 1.02f), animationStartTime));
            seqA.Append(thisTrans.DOScale(Vector3.one, animationEndTime)).OnComplete(()=>{
                thisTrans.transform.localPosition = Vector3.zero;
                thisTrans.transform.localRotation = Quaternion.identity;
                thisTrans.gameObject.SetActive(true);
            });
            seqA.Play();
        }
    }

    /// <summary>
    /// 隐藏动画
    /// </summary>
    protected virtual void HideAnimation(){
    }


    /// <summary>
    /// 隐藏prefab，推入弹窗栈
    /// </summary>
    public virtual void Hide(){
        // Only deactivates. The pop stays on UiManager's stack, and CloseTop reactivates it before
        // calling OnResume.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 关闭并销毁弹窗
    /// </summary>
    public virtual void OnClose(){
        // UiManager removes this pop from its stack before calling this, so the stack never holds
        // a destroyed pop.
        Destroy(transform.gameObject);
    }

    /// <summary>
    /// 从栈弹回
    /// </summary>
    public virtual void OnResume(){

    }
    /// <summary>
    /// 关闭当前弹窗
    /// </summary>
    virtual public void CloseTop(){
        // Closes whichever pop is on top of the stack, which is not necessarily this one.
        UiManager.Instance.CloseTop();
    }
	
	protected virtual void OnDestroy()
	{
		isInit = false;
	}
}
