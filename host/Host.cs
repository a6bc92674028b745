// The start: does the engine's part for this game and no more. It adds the scenes in build order (first, push,
// default; the first launch's own push screen is not among the scripts, so push holds the game scene as default
// does), runs the frames in real time and takes the player's taps as typed lines.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using uTools;
using Object = UnityEngine.Object;

public static class Host
{
	static void Main()
	{
		AddScenes();
		Engine.LoadScene(0);
		var lines = new ConcurrentQueue<string>();
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null) {
				lines.Enqueue(line);
			}
			lines.Enqueue(null);
		}) { IsBackground = true }.Start();
		Stopwatch clock = Stopwatch.StartNew();
		while (!Engine.quit) {
			Thread.Sleep(1000 / Application.targetFrameRate);
			if (lines.TryDequeue(out string line)) {
				if (line == null) {
					Application.Quit();
				} else {
					Console.WriteLine(Command(line));
				}
			}
			Engine.Frame((float)clock.Elapsed.TotalSeconds);
			clock.Restart();
		}
	}

	/// <summary>The scenes in build order: 0 first, 1 push, 2 default.</summary>
	public static void AddScenes()
	{
		Engine.AddScene("first", () => new GameObject("FirstSceneManager").AddComponent<FirstSceneManager>());
		Engine.AddScene("push", BuildGameScene);
		Engine.AddScene("default", BuildGameScene);
	}

	/// <summary>A typed line: `look` gives the screen, `type TEXT` types into the open input field (\n for a
	/// newline), `pause` and `resume` send the app to the background and back; any other line taps the active
	/// button of that name, the newest where several share it.</summary>
	public static string Command(string line)
	{
		if (line == "look") {
			return Look();
		}
		if (line == "pause" || line == "resume") {
			Engine.Pause(line == "pause");
			return line;
		}
		if (line.StartsWith("type ")) {
			InputField field = Newest(Object.FindObjectsOfType<InputField>());
			if (field == null) {
				return "no input field is open";
			}
			field.text = line.Substring("type ".Length).Replace("\\n", "\n");
			return "typed";
		}
		Button button = Newest(Object.FindObjectsOfType<Button>().Where(b => b.name == line));
		if (button == null) {
			return "no button: " + line;
		}
		button.onClick();
		return "tapped " + line;
	}

	/// <summary>Each active text with its object's name (the open dialog's too), the water's colour, and the
	/// active buttons.</summary>
	static string Look()
	{
		var screen = new StringBuilder();
		foreach (Text text in Object.FindObjectsOfType<Text>()) {
			screen.AppendLine(text.name + ": " + text.text);
		}
		foreach (SpriteRenderer sprite in Object.FindObjectsOfType<SpriteRenderer>()) {
			screen.AppendLine(sprite.name + ": " + sprite.color);
		}
		return screen.Append("buttons: " + string.Join(" ", Object.FindObjectsOfType<Button>().Select(b => b.name))).ToString();
	}

	static T Newest<T>(IEnumerable<T> components) where T : Component
	{
		return components.OrderBy(c => c.gameObject.GetInstanceID()).LastOrDefault();
	}

	/// <summary>The game scene: every component the scripts find or reference, their public fields wired.</summary>
	static void BuildGameScene()
	{
		GameObject managers = new GameObject("managers");
		AppManager app = managers.AddComponent<AppManager>();
		GrowManager grow = managers.AddComponent<GrowManager>();
		WaterManager water = managers.AddComponent<WaterManager>();
		FoodManager food = managers.AddComponent<FoodManager>();
		managers.AddComponent<TimeManager>();
		managers.AddComponent<AdManager>();
		managers.AddComponent<BgmManager>().bgmNameList = new List<string> { "bgm1", "bgm2" };
		managers.AddComponent<ConfigManager>();
		ButtonManager buttonManager = managers.AddComponent<ButtonManager>();
		DataTransferManager dataTransfer = managers.AddComponent<DataTransferManager>();
		LightChanger lightChanger = managers.AddComponent<LightChanger>();
		managers.AddComponent<CameraFade>();

		// Death hides the picture alone: RESET must still find Player.
		grow.player = new GameObject("jellyfish");
		grow.player.AddComponent<Player>();
		app.player = Child("picture", grow.player);
		water.waterDirt = new GameObject("water_dirt").AddComponent<SpriteRenderer>();
		foreach (string lightName in new[] { "light1", "light2", "light_off" }) {
			lightChanger.lightObjectList.Add(new GameObject(lightName));
		}

		app.uiCanvas = new GameObject("Canvas");
		app.texts = Child("texts", app.uiCanvas);
		grow.dayText = Child("day_text", app.texts).AddComponent<Text>();
		grow.sizeText = Child("size_text", app.texts).AddComponent<Text>();
		food.foodText = Child("food_text", app.texts).AddComponent<Text>();
		app.buttons = Child("buttons", app.uiCanvas);
		Action<string> input = buttonManager.OnButtonInput;
		foreach (string name in new[] { "water", "food", "picture", "menu", "watch" }) {
			AddButton(name, app.buttons, input);
		}
		grow.poolChangeButton = AddButton("pool", app.buttons, input);
		grow.poolResetButton = AddButton("pool_reset", app.buttons, input);
		lightChanger.lightButtonText = AddButton("light", app.buttons, name => lightChanger.progressLightType()).gameObject.AddComponent<Text>();
		app.watchEndButton = AddButton("watch_end", app.uiCanvas, input).gameObject;
		app.watchEndButton.SetActive(false);

		buttonManager.menuPanel = Child("menu", app.uiCanvas);
		buttonManager.menuPanelUTList = new List<uTweenAlpha> { buttonManager.menuPanel.AddComponent<uTweenAlpha>() };
		buttonManager.menuPanelUTList[0].duration = 0.3f;
		foreach (string name in new[] { "menu_close", "reset", "name", "data_transfer_add", "data_transfer_get", "other_apps", "join_qq", "policy", "review", "option" }) {
			AddButton(name, buttonManager.menuPanel, input);
		}
		buttonManager.soundConfigButtonText = AddButton("sound", buttonManager.menuPanel, input).gameObject.AddComponent<Text>();
		buttonManager.bgmConfigButtonText = AddButton("bgm", buttonManager.menuPanel, input).gameObject.AddComponent<Text>();
		buttonManager.quitButton = AddButton("quit", buttonManager.menuPanel, input).gameObject;

		food.foodPrefab = Engine.Prefab("food");
		app.adLoadCanvasPrefab = buttonManager.adLoadCanvasPrefab = Engine.Prefab("ad_load_canvas");
		NameInputPanel namePanel = Engine.Prefab("name_input_panel").AddComponent<NameInputPanel>();
		namePanel.inputField = AddInputField(namePanel.gameObject, namePanel.OnTextChange, namePanel.OnButtonClick);
		buttonManager.nameInputPanelPrefab = namePanel.gameObject;
		DataTransferCodeInputPanel codePanel = Engine.Prefab("code_input_panel").AddComponent<DataTransferCodeInputPanel>();
		codePanel.inputField = AddInputField(codePanel.gameObject, codePanel.OnTextChange, codePanel.OnButtonClick);
		dataTransfer.codeInputPanelPrefab = codePanel.gameObject;
	}

	static GameObject Child(string name, GameObject parent)
	{
		var child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	/// <summary>A button named by the word its handler takes.</summary>
	static Button AddButton(string name, GameObject parent, Action<string> handler)
	{
		Button button = Child(name, parent).AddComponent<Button>();
		button.onClick = () => handler(name);
		return button;
	}

	/// <summary>An input panel's field, wired to its change, and its ok and cancel buttons.</summary>
	static InputField AddInputField(GameObject panel, Action onTextChange, Action<string> onButtonClick)
	{
		InputField field = Child("input", panel).AddComponent<InputField>();
		field.onValueChanged = onTextChange;
		AddButton("ok", panel, onButtonClick);
		AddButton("cancel", panel, onButtonClick);
		return field;
	}
}
