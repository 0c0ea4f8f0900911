// The start: it does the engine's part for the game's scripts, and no more. It makes the managers with
// the data of src/Resources wired into their serialized fields, registers the prefabs, builds the scenes
// that the scripts ask for, routes the taps read from standard input and prints the screen after each.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GarmeRen;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
	const float FrameTime = 1 / 30f;
	static readonly string[] countries = { "Korean", "English", "Japanese", "SimpleChniese", "TraditionalChniese" };
	// One string a country for each tutorial page, one letter a Text.
	static readonly string[][] tutorialLetters = {
		new[] { "나무가", "TEA", "さくら", "中国人", "中國人" },
		new[] { "바다로", "EAT", "こころ", "大学生", "大學生" },
		new[] { "사랑해", "ATE", "そらへ", "图书馆", "圖書館" }
	};
	static string scene;

	public static void Main(string[] args) {
		Run(args, Console.In);
	}

	public static void Run(string[] args, TextReader input) {
		int p = Array.IndexOf(args, "--platform");
		Application.platform = p >= 0 ? Enum.Parse<RuntimePlatform>(args[p + 1]) : RuntimePlatform.Android;
		Launch();
		Print();
		string line;
		while (!Application.quitRequested && (line = input.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			Tap(line.Trim().Split(' '));
			Print();
		}
		Engine.Broadcast("OnApplicationQuit");
		Console.WriteLine(Application.quitRequested ? "(quit)" : "(end of input)");
	}

	// A new run of the app: fresh engine state and statics, the managers, then the SelectStage scene.
	public static void Launch() {
		Engine.Clear(true);
		// Statics start as the game declares them in a new run.
		GlobalValue.isFirstStartApp = true;
		GlobalValue.isFirstAccess = true;
		string[] collectFields = { "collectKor", "collectEng", "collectJpa", "collectSCN", "collectTCN" };
		string[] mapFields = { "stageKor", "stageEng", "stageJpa", "stageScn", "stageTcn" };
		var collecting = Make<CollectingManager>("CollectingManager", null);
		var maps = Make<StageMapManager>("StageMapManager", null);
		var fonts = new Font[countries.Length];
		int stageCount = 0;
		for (int i = 0; i < countries.Length; i++) {
			Wire(collecting, collectFields[i], Asset("Collection/" + countries[i]));
			TextAsset[] stages = Enumerable.Range(1, 99).Select(n => Asset("Maps/" + countries[i] + n)).TakeWhile(a => a != null).ToArray();
			Wire(maps, mapFields[i], stages);
			stageCount = Math.Max(stageCount, stages.Length);
			fonts[i] = new Font(countries[i] + "Font");
		}
		var country = Make<CountryManager>("CountryManager", null, "countryFonts", fonts);
		RegisterPrefabs(stageCount);
		collecting.gameObject.SetActive(true);
		maps.gameObject.SetActive(true);
		country.gameObject.SetActive(true);
		new GameObject("PlayerPrefsManager").AddComponent<PlayerPrefsManager>();
		SceneManager.LoadScene(SceneType.SelectStage.ToString());
		Frames(0);
	}

	static void RegisterPrefabs(int stageCount) {
		var button = Make<LevelButton>("LevelButton", null);
		Wire(button, "buttonBg", button.gameObject.AddComponent<Image>(), "lvButton", button.gameObject.AddComponent<Button>(),
			"levelText", Label("Label", button.transform), "startIcon", Obj("StartIcon", button.transform).gameObject);
		Resources.Register("LevelButton", button.gameObject);
		Text levelLabel = Make<Text>("LevelLabel", null);
		Resources.Register("LevelLabel", levelLabel.gameObject);

		for (int n = 1; n <= stageCount; n++) {
			var tower = Make<WordTower>("Stage" + n + "_new", null);
			Transform content = Obj("LevelScroll", tower.transform);
			var bg = Make<Image>("Bg", content);
			((RectTransform)bg.transform).sizeDelta = new Vector2(1080, 2160);
			var clouds = new[] { Make<Cloud>("Cloud1", tower.transform), Make<Cloud>("Cloud2", tower.transform) };
			clouds[0].transform.localPosition = new Vector2(-300, 400);
			clouds[1].transform.localPosition = new Vector2(300, 900);
			Wire(tower, "clouds", clouds, "levelButtonPrefab", button, "gradinetBg", bg, "levelScrollContent", content,
				"bgImgTrs", bg.transform, "levelTextPrefab", levelLabel, "levelTextRoot", Obj("LevelTextRoot", content), "btnRoot", Obj("ButtonRoot", content));
			Resources.Register("Stages/Stage" + n + "_new", tower.gameObject);
		}

		foreach (string name in new[] { "SettingTuto", "CreditPopup", "CollectPopup" }) {
			Resources.Register("Popups/SelectStage/" + name, Make<BasePopup>(name, null).gameObject);
		}
		Resources.Register("Popups/SelectLevel/CoinAdPopup", Make<BasePopup>("CoinAdPopup", null).gameObject);

		var tutorial = Make<TutorialPopup>("TutorialPopup", null);
		var pages = Make<SnapScrollView>("Pages", tutorial.transform);
		Transform pageContent = Obj("Content", pages.transform);
		var descs = new Text[3];
		var anis = new Animator[3];
		for (int p = 0; p < 3; p++) {
			anis[p] = Make<Animator>("Page" + (p + 1), pageContent);
			descs[p] = Label("Desc", anis[p].transform);
			Wire(tutorial, "t" + (p + 1) + "Tutorial", tutorialLetters[p],
				"t" + (p + 1) + "Texts", Enumerable.Range(1, 3).Select(i => Label("Letter" + i, anis[p].transform)).ToArray());
		}
		Wire(pages, "content", pageContent);
		Wire(tutorial, "snapScroll", pages, "tutoDescs", descs, "anis", anis);
		Resources.Register("Popups/SelectStage/TutorialPopup", tutorial.gameObject);
	}

	static void BuildSelectStage() {
		Transform canvas = Make<CanvasScaler>("Canvas", null).transform;
		var pages = Make<SnapScrollView>("StagePages", canvas);
		Transform content = Obj("Content", pages.transform);
		for (int i = 1; i <= 20; i++) Obj("Stage" + i, content);
		Wire(pages, "content", content);
		var info = Make<StageInfoView>("StageInfo", canvas, "stageNameText", Label("StageName", canvas),
			"stageProgressText", Label("StageProgress", canvas), "bigText", Label("Big", canvas));
		Make<CoinArea>("CoinArea", canvas, "coinText", Label("Coin", canvas));
		Wire(canvas.gameObject.AddComponent<SelectStageController>(),
			"stageSV", Make<StageScrollView>("StageScrollView", canvas, "snapScrollView", pages, "stageInfoView", info),
			"toggle", Make<Toggle>("SoundToggle", canvas), "crossInter", Make<CrossIntersitial>("CrossIntersitial", canvas));
		canvas.gameObject.SetActive(true);
	}

	static void BuildSelectLevel() {
		Transform canvas = Make<CanvasScaler>("Canvas", null).transform;
		Make<CoinArea>("CoinArea", canvas, "coinText", Label("Coin", canvas));
		canvas.gameObject.AddComponent<SelectLevelController>();
		canvas.gameObject.SetActive(true);
	}

	static void Tap(string[] tap) {
		var stageScreen = UnityEngine.Object.FindObjectOfType<SelectStageController>();
		bool on = tap.Length > 1 && tap[1] == "on";
		int n = tap.Length > 1 && int.TryParse(tap[1], out int v) ? v : 0;
		if (stageScreen == null && Array.IndexOf(new[] { "stage", "start", "help", "credit", "collect", "sound" }, tap[0]) >= 0) {
			Console.WriteLine("not on the stage screen");
			return;
		}
		switch (tap[0]) {
			case "stage": GameObject.Find("StagePages").GetComponent<SnapScrollView>().SetPageForIndex(n); break;
			case "start": stageScreen.OnPressedStart(); break;
			case "help": stageScreen.OnPressedHelp(); break;
			case "credit": stageScreen.OnPressedCredit(); break;
			case "collect": stageScreen.OnPressedCollect(); break;
			case "sound":
				GameObject.Find("SoundToggle").GetComponent<Toggle>().isOn = on;
				stageScreen.OnPressedSoundOnOff(on);
				break;
			case "level":
				GameObject root = GameObject.Find("ButtonRoot");
				if (root == null || n < 0 || n >= root.transform.childCount) Console.WriteLine("no level button " + n);
				else if (root.transform.GetChild(n).GetComponent<Button>().interactable) root.transform.GetChild(n).GetComponent<LevelButton>().OnPressedLevelButton();
				break;
			case "page":
				GameObject tutorial = GameObject.Find("Pages");
				if (tutorial == null) Console.WriteLine("no tutorial popup open");
				else tutorial.GetComponent<SnapScrollView>().SetPageForIndex(n);
				break;
			case "back": Input.pressed = KeyCode.Escape; break;
			case "wait": Frames(float.Parse(tap[1])); return;
			case "focus": Engine.Broadcast("OnApplicationFocus", on); break;
			default: Console.WriteLine("taps: stage N, start, help, credit, collect, sound on|off, level N, page N, back, wait S, focus off|on"); return;
		}
		Frames(0);
	}

	// Frames for that many seconds; a scene that the scripts asked for is built, then gets its Start.
	static void Frames(float seconds) {
		for (float t = 0; t <= seconds && !Application.quitRequested; t += FrameTime) {
			Engine.Frame(FrameTime);
			string asked = SceneManager.requested;
			if (asked == null) continue;
			SceneManager.requested = null;
			if (asked == SceneType.SelectStage.ToString() || asked == SceneType.SelectLevel.ToString()) {
				Engine.Clear(false);
				scene = asked;
				if (asked == SceneType.SelectStage.ToString()) BuildSelectStage();
				else BuildSelectLevel();
				Engine.Frame(FrameTime);
			} else {
				Console.WriteLine("scene asked for: " + asked + " (not in this project)");
			}
		}
	}

	static void Print() {
		Console.WriteLine("[" + scene + "]");
		foreach (GameObject root in Engine.Roots()) Print(root, false);
	}

	static void Print(GameObject g, bool locked) {
		if (!g.activeSelf) return;
		if (g.GetComponent<BasePopup>()) Console.WriteLine("popup: " + g.name);
		Button button = g.GetComponent<Button>();
		locked |= button && !button.interactable;
		Text text = g.GetComponent<Text>();
		if (text && text.enabled && text.transform.localScale.x != 0) Console.WriteLine("  " + g.name + ": " + text.text + (locked ? " (can't press)" : ""));
		Animator ani = g.GetComponent<Animator>();
		if (ani && ani.enabled) Console.WriteLine("  " + g.name + " animates " + ani.state);
		Toggle toggle = g.GetComponent<Toggle>();
		if (toggle) Console.WriteLine("  " + g.name + ": " + (toggle.isOn ? "on" : "off"));
		if (g.GetComponent<Cloud>()) Console.WriteLine("  " + g.name + " at " + (Vector2)g.transform.localPosition);
		for (int i = 0; i < g.transform.childCount; i++) Print(g.transform.GetChild(i).gameObject, locked);
	}

	static TextAsset Asset(string path) {
		return Resources.Load<TextAsset>(path);
	}

	static Transform Obj(string name, Transform parent) {
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go.transform;
	}

	static Text Label(string name, Transform parent) {
		return Make<Text>(name, parent);
	}

	// A component on a new object: a root is made inactive, so that Awake waits until it is wired and activated.
	static T Make<T>(string name, Transform parent, params object[] fields) where T : Component {
		var go = new GameObject(name);
		if (parent == null) go.SetActive(false);
		else go.transform.SetParent(parent, false);
		T component = go.AddComponent<T>();
		Wire(component, fields);
		return component;
	}

	// Sets serialized fields, as the engine does from a scene: name, value, name, value...
	static void Wire(Component target, params object[] fields) {
		for (int i = 0; i < fields.Length; i += 2) {
			target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
		}
	}
}
