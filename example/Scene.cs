// The host's part, which the engine and its scene file would do: builds in code the objects that the
// scripts look up and the prefabs that they load (blank placeholder sprites and clips), wires the buttons
// as the scene's inspector would, and plays from typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scene {
	
	/// <summary>
	/// The UI root, whose children are the panels.
	/// </summary>
	public static Transform UI;

	/// <summary>
	/// Builds the scene and the Resources, UIMenu shown and the other panels hidden.
	/// </summary>
	public static void Build(){
		
		GameObject room = Child(new GameObject("Scene").transform, "Scene/room");
		room.layer = LayerMask.NameToLayer("Room");
		room.AddComponent<SpriteRenderer>().sprite = new Sprite("room", 1136, 640);
		room.AddComponent<GameRoom>();
		Box(room, 11.36f, 1, -3);
		room.transform.parent.gameObject.SetActive(false);
		
		GameObject weaponObj = new GameObject("weapon");
		GameFlash flash = Add<GameFlash>(weaponObj.transform, "flash");
		flash.flashes = new Sprite[]{ new Sprite("flash1", 64, 64), new Sprite("flash2", 64, 64) };
		flash.gameObject.AddComponent<SpriteRenderer>();
		flash.gameObject.SetActive(false);
		GameWeapon weapon = weaponObj.AddComponent<GameWeapon>();
		weapon.flash = flash;
		weaponObj.transform.position = new Vector3(4.5f, -1.5f, 0);
		
		GameObject managerObj = new GameObject("GameManager");
		managerObj.AddComponent<AudioSource>().clip = new AudioClip("music");
		GameManager manager = managerObj.AddComponent<GameManager>();
		manager.weapon = weapon;
		
		UI = new GameObject("UI").transform;
		UI.gameObject.AddComponent<UIManager>();
		Button("UIMenu/Play", () => { manager.SetSceneShow(true); manager.PlayBgSound(); manager.GameStart(true); });
		Button("UIMenu/Exit", Application.Quit);
		foreach(string text in new string[]{ "ScorePic/Time", "ScorePic/Score", "Dia/Text" }){
			Add<Text>(UI, "UIScore/" + text);
		}
		Add<Button>(UI, "UIScore/Dia/DiaBuy");
		Add<Button>(UI, "UIScore/WeaponBtn");
		Child(UI, "UIScore").AddComponent<UIScore>();
		for(int i = 1; i <= 4; i++){
			Add<Button>(UI, "UIWeapon/Weapons/weapon/weapon" + i);
		}
		Child(UI, "UIWeapon").AddComponent<UIWeapon>().weapon = weapon;
		Child(UI, "UIBuy");
		Button("UIGameOver/Again", () => manager.GameStart(true));
		Button("UIGameOver/Menu", manager.InitGame);
		Button("UIGameOver/Post", manager.PostScore);
		for(int i = 1; i < UI.childCount; i++){
			UI.GetChild(i).gameObject.SetActive(false);
		}
		
		BuildBoss();
		
		for(int type = GameData.BULLETA; type <= GameData.BULLETB; type++){
			GameObject bullet = Prefab("Prefabs/" + GameData.BULLETNAME[type]);
			bullet.AddComponent<GameBomb>();
			bullet.AddComponent<Rigidbody2D>();
			bullet.AddComponent<AudioSource>();
			Box(bullet, 0.2f, 0.2f, 0);
		}
		Prefab("Prefabs/pa");
		Prefab("Prefabs/Effects/Explosion");
		foreach(string clip in new string[]{ "Help1", "Help2", "Help3", GameData.EXPLOSION }){
			Host.Register("Prefabs/audio/" + clip, new AudioClip(clip));
		}
	}

	/// <summary>
	/// Prefabs/Boss1: its box covers pixel (568, 420) and reaches into the room's floor when it arrives.
	/// </summary>
	static void BuildBoss(){
		
		GameObject boss = Prefab("Prefabs/Boss1");
		boss.layer = LayerMask.NameToLayer("Boss");
		boss.AddComponent<Rigidbody2D>();
		boss.AddComponent<AudioSource>();
		Box(boss, 2, 6, -1.5f);
		foreach(string part in new string[]{ "head", "Body" }){
			Add<Rigidbody2D>(boss.transform, part);
			for(int i = 1; i <= 5; i++){
				Child(boss.transform, part + "/Hurt/hurt" + i).SetActive(false);
			}
		}
		Child(boss.transform, "Body/handafterR1");
		Child(boss.transform, "Body/handafterR").SetActive(false);
		Add<Animator>(boss.transform, "Body/handafterL/hand").enabled = false;
		GameBoss gameBoss = boss.AddComponent<GameBoss>();
		gameBoss.faces = new Sprite[4];
		for(int i = 0; i < 4; i++){
			gameBoss.faces[i] = new Sprite("face" + i, 128, 128);
		}
		gameBoss.face = Child(boss.transform, "face");
		gameBoss.face.AddComponent<SpriteRenderer>().sprite = gameBoss.faces[0];
	}

	/// <summary>
	/// The object at that path under parent, made where missing.
	/// </summary>
	static GameObject Child(Transform parent, string path){
		
		foreach(string name in path.Split('/')){
			Transform t = parent.FindChild(name);
			if(t == null){
				t = new GameObject(name).transform;
				t.parent = parent;
			}
			parent = t;
		}
		return parent.gameObject;
	}

	static T Add<T>(Transform parent, string path) where T : Component, new(){
		
		return Child(parent, path).AddComponent<T>();
	}

	static void Button(string path, UnityAction click){
		
		Add<Button>(UI, path).onClick.AddListener(click);
	}

	static void Box(GameObject obj, float width, float height, float y){
		
		BoxCollider2D box = obj.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.offset = new Vector2(0, y);
	}

	/// <summary>
	/// A prefab is built inactive, out of the scene, and registered under its Resources path.
	/// </summary>
	static GameObject Prefab(string path){
		
		GameObject obj = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		obj.SetActive(false);
		Host.Register(path, obj);
		return obj;
	}

	/// <summary>
	/// Runs one command: wait S, tap X Y, key K or click PATH. False when it is none of them.
	/// </summary>
	public static bool Run(string line){
		
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float x, y;
		switch(w[0]){
		case "wait" when w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x):
			for(int i = (int)Math.Round(x / Time.deltaTime); i > 0 && !Host.quit; i--){
				Host.Frame();
			}
			return true;
		case "tap" when w.Length == 3 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
			&& float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y):
			Host.Tap(x, y);
			return true;
		case "key" when w.Length == 2 && Enum.TryParse(w[1], out KeyCode key):
			Host.Press(key);
			return true;
		case "click" when w.Length == 2 && UI.FindChild(w[1])?.GetComponent<Button>() is Button button:
			Host.Frame();
			Transform t = button.transform;
			while(t != null && t.gameObject.activeSelf){
				t = t.parent;
			}
			if(t == null){
				button.onClick.Invoke();
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// `screen: PANELS | time T score S dia D | boss FACE wounds W`, the shown panels in sibling order.
	/// </summary>
	public static string Screen(){
		
		List<string> shown = new List<string>();
		for(int i = 0; i < UI.childCount; i++){
			if(UI.GetChild(i).gameObject.activeSelf){
				shown.Add(UI.GetChild(i).name);
			}
		}
		string boss = "none";
		GameBoss gameBoss = GameManager.GetInstance().GetGameBoss();
		if(gameBoss != null){
			boss = gameBoss.face.GetComponent<SpriteRenderer>().sprite.name + " wounds " + (Wounds(gameBoss.GetHead()) + Wounds(gameBoss.GetBody()));
		}
		return "screen: " + string.Join(",", shown) + " | time " + Hud("ScorePic/Time") + " score " + Hud("ScorePic/Score")
			+ " dia " + Hud("Dia/Text") + " | boss " + boss;
	}

	static string Hud(string path){
		
		return UI.FindChild("UIScore/" + path).GetComponent<Text>().text;
	}

	static int Wounds(Transform part){
		
		int count = 0;
		Transform hurt = part.FindChild("Hurt");
		for(int i = 0; i < hurt.childCount; i++){
			if(hurt.GetChild(i).gameObject.activeSelf){
				count++;
			}
		}
		return count;
	}

	static void Main(){
		
		Build();
		Host.Frame();
		Console.WriteLine(Screen());
		string line;
		while(!Host.quit && (line = Console.ReadLine()) != null){
			line = line.Trim();
			if(line == "" || line.StartsWith("#")){
				continue;
			}
			if(!Run(line)){
				Console.WriteLine("? " + line);
			}else if(!Host.quit){
				Console.WriteLine(Screen());
			}
		}
	}
}
