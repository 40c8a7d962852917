using UnityEngine;

/// <summary>
/// Sits on the UI root, whose children are the panels UIMenu, UIScore, UIWeapon, UIBuy and UIGameOver.
/// </summary>
public class UIManager : MonoBehaviour {
	
	private static UIManager instance = null;
	
	public static UIManager GetInstance(){
		
		return instance;
	}

	void Awake(){
		
		instance = this;
	}

	/// <summary>
	/// 得到面板
	/// </summary>
	/// <returns>The panel of that name.</returns>
	public Transform GetTrans(string name){
		
		return transform.FindChild(name);
	}

	/// <summary>
	/// Hides every panel but the named one, and shows that one.
	/// </summary>
	/// <returns>The panel shown.</returns>
	public Transform HideUIList(string name){
		
		for(int i = 0; i < transform.childCount; i++){
			
			Transform panel = transform.GetChild(i);
			
			panel.gameObject.SetActive(panel.name == name);
		}
		
		return GetTrans(name);
	}

	/// <summary>
	/// Shows the named panel above the others, leaving them as they are.
	/// </summary>
	public void ShowUI(string name){
		
		Transform panel = GetTrans(name);
		
		panel.gameObject.SetActive(true);
		
		panel.SetAsLastSibling();
	}

	/// <summary>
	/// 获取UIScore脚本
	/// </summary>
	public UIScore GetUIScore(){
		
		return GetTrans("UIScore").GetComponent<UIScore>();
	}
}
