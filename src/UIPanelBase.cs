using UnityEngine;

/// <summary>
/// 管理一片ui区域显隐的基类
/// </summary>
public class UIPanelBase : MonoBehaviour {

	/// <summary>
	/// Called before OnEnter
	/// 在进入界面之前调用
	/// 可以实现播放背景音乐，或者打开/关闭界面之类的操作
	/// </summary>
	public virtual void OnEnter(object arg = null){
		// OnEnter and OnResume activate; OnPause and OnExit deactivate. UiManager hides panels
		// only through OnExit, so overrides should keep that deactivation.
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Called when over a target panel
	/// 在进入另一个panel时调用，用于实现逃离界面相关操作
	/// </summary>
	public virtual void OnPause(){
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Called when other panel destroy.
	/// 从另外一个panel回退
	/// </summary>
	public virtual void OnResume(){
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Calls when exit a panel.
	/// 推出panel时调用
	/// </summary>
	public virtual void OnExit(){
		gameObject.SetActive(false);
	}

}
