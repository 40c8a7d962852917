using UnityEngine;

/// <summary>
/// The player's weapon: a tap hurts the boss where it lands with PRESS and KNIFE, and fires a bullet
/// towards it with GUN and PAO.
/// </summary>
public class GameWeapon : MonoBehaviour {
	
	/// <summary>
	/// The muzzle flash, inactive between shots.
	/// </summary>
	public GameFlash flash;

	private int weaponIndex = GameData.PRESS;

	/// <summary>
	/// 初始化武器
	/// </summary>
	public void Init(){
		
		SetWeaponIndex(GameData.PRESS);
	}

	/// <summary>
	/// 切换武器, turned to its start angle.
	/// </summary>
	public void SetWeaponIndex(int index){
		
		weaponIndex = index;
		
		transform.rotation = Quaternion.Euler(0, 0, GameData.STARTANGLE[index]);
	}
	
	void Update(){
		
		if(!Input.GetMouseButtonDown(0) || GameManager.GetInstance().GetGameBoss() == null){
			return;
		}
		
		Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		
		point.z = 0;
		
		if(weaponIndex < GameData.GUN){
			Hurt(point);
		}else{
			Shoot(point);
		}
	}

	/// <summary>
	/// PRESS and KNIFE hurt the boss only where it is tapped.
	/// </summary>
	private void Hurt(Vector3 point){
		
		Collider2D coll = Physics2D.OverlapPoint(point);
		
		if(coll == null || coll.gameObject.layer != LayerMask.NameToLayer("Boss")){
			return;
		}
		
		GameBoss boss = GameManager.GetInstance().GetGameBoss();
		
		boss.AddHurt(GameData.HURTS[weaponIndex]);
		
		GameManager.GetInstance().AddScore(GameData.SCORES[weaponIndex]);
		
		boss.CorChangePose();
		
		GameUtils.CreatePa(point);
	}

	/// <summary>
	/// GUN and PAO fire bullet type BULLETA and BULLETB from the weapon towards the point, with a muzzle flash.
	/// </summary>
	private void Shoot(Vector3 point){
		
		int type = weaponIndex - GameData.GUN;
		
		GameObject prefab = Resources.Load("Prefabs/" + GameData.BULLETNAME[type]) as GameObject;
		
		if(prefab == null){
			return;
		}
		
		GameObject bullet = Instantiate(prefab, transform.position, Quaternion.identity) as GameObject;
		
		Vector3 direction = (point - transform.position).normalized;
		
		bullet.GetComponent<GameBomb>().Shoot(direction.x, direction.y, type);
		
		flash.gameObject.SetActive(true);
		
		flash.MuzzleFlash(weaponIndex);
	}
}
