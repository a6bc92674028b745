/*
 * Runs the app's per-frame state machine and its dialogs. Other scripts request work by setting
 * the public state, as ButtonManager does. Update then runs the matching case on the next frame:
 * transient states hand over to NORMAL, WAITING or CANT_UPDATE_WAITING before doing their work,
 * and dialog callbacks finish the transition. The grow, water, food, player and ad managers are
 * looked up once in Awake and shared by every handler. On pause it schedules local notifications
 * from the food and water timers and the day count. On resume it goes through RESUME, which clears
 * them again.
 */
using UnityEngine;
using com.norriria.gameworks;

public class AppManager : MonoBehaviour {

	public bool isLangJa = true;

	// 状態
	public enum STATE
	{
		NONE,
		NEW,                // 新規
		NEW_WAITING,        // ダイアログ待ち
		START,              // 起動時
		RESUME,             // 再開時
		NORMAL,             // 通常動作
		WAITING,            // 入力等待ち(入力禁止)
		CANT_UPDATE_WAITING, // 入力等待ち(入力受付)
		WATER_CHANGE,       // 水槽変更
		WATER_CHANGE_END,   // 水槽変更完了
		PICTURE,            // 写真
		POOL_LV_UP,         // プールサイズアップ
		POOL_LV_RESET,      // プールサイズリセット
		DIE,                // 死
		RESET,              // リセット
	};

	//-----private-----
	private GrowManager growManager;
	private WaterManager waterManager;
	private FoodManager  foodManager;
	private Player       playerClass;
	private AdManager    adManager;

	public GameObject player;
	public GameObject uiCanvas;
	public GameObject buttons;
	public GameObject texts;
	public GameObject watchEndButton;
	public GameObject adLoadCanvasPrefab;

	private float updateIntervalCount;

	// 観察モード
	private bool isWatchMode;

	// 広告表示インターバル秒
	private float AD_SHOW_INTERVAL_SEC = 60f;

	// 最初に起動したフラグ保存キー
	private readonly string firstBootFlagSaveKey = "firstBootFlag";


	/* 状態の取得/設定*/
	public STATE state { get; set; }


	/// <summary>
	/// Unity initialisation.
	/// </summary>
	void Awake()
	{
		// vSync is turned off first because Unity ignores targetFrameRate while vSync is on.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 60;
		// Chooses between the two hard-coded texts in every dialog and notification: the Japanese
		// text when true, the other text otherwise.
		isLangJa = Application.systemLanguage == SystemLanguage.Japanese;
		// Awake runs before any Start, so these cached references are ready for Start, which calls
		// adManager.ShowBanner.
		this.growManager = FindObjectOfType<GrowManager>();
		this.waterManager = FindObjectOfType<WaterManager>();
		this.foodManager = FindObjectOfType<FoodManager>();
		this.playerClass = FindObjectOfType<Player>();
		this.adManager = FindObjectOfType<AdManager>();
	}

	/// <summary>
	/// Use this for initialization.
	/// </summary>
	void Start () {
		// GetInt returns 0 for a missing key, so only the first run takes the NEW path. The flag
		// is set now but reaches disk only when PlayerPrefs.Save runs, as the NEW case does.
		if (PlayerPrefs.GetInt(firstBootFlagSaveKey) != 1) {
			PlayerPrefs.SetInt(firstBootFlagSaveKey, 1);
			// 新規起動
			this.state = AppManager.STATE.NEW;
		} else {
			// 起動時
			this.state = AppManager.STATE.START;
		}

		// BGMを鳴らす
		FindObjectOfType<BgmManager>().PlayCurrentBgm();
		adManager.ShowBanner();

	}

	/// <summary>
	/// Unity updates.
	/// </summary>
	void Update () {

		// 通常状態でなければ連続表示防止カウントをリセットしておく
		if (state != AppManager.STATE.NORMAL) {
			updateIntervalCount = 0;
		}


		// Each transient case changes state before or while doing its work, so its body runs once
		// and not again on the next frame.
		switch(this.state)
		{
		case AppManager.STATE.NEW:
			// State is moved to NORMAL before the tutorial dialogs are shown, so button input is
			// not blocked while they are open.
			this.state = AppManager.STATE.NORMAL;

			// 遊びかた解説
			ShowNewDialog ();

			growManager.updatePlayerSizeOnly ();
			growManager.updateDayText ();
			waterManager.updateWaterColor ();
			foodManager.updateFoodText();

			// 初期値以外の値を保存しておこう
			// 最初に起動した時刻が設定された
			// 初期の水槽レベルにレインボーが設定された
			// 初期の背景色が設定された
			PlayerPrefs.Save();
			break;

		case AppManager.STATE.START:
		case AppManager.STATE.RESUME:
			// アプリ再開時に他のEventストアからダウンロードできる分が表示されてしまうのでキャンセルさせる
			Notification.ResetAllLocalNotifications ();
			// While the player type is None, no branch changes state, so START or RESUME repeats
			// every frame, clearing notifications each time, until a type is set.
			if (FindObjectOfType<Player> ().GetPlayerType () != PlayerType.None) {
                
				// Both water and food must report alive to reach NORMAL; if either fails, the
				// colour and text are refreshed and DIE runs on the next frame.
				if (waterManager.isAlive () && foodManager.isAlive()) {
					// Only a cold start shows the growth dialog and checks the server notice; a
					// resume just updates the size.
					if (this.state == AppManager.STATE.START) {
						growManager.updatePlayerSizeAndDispDialog ();

						ServerNotice.Instance.CheckServerNotice( result => {
							// 表示された場合
							if (!result){
								 // Reached only when the notice callback reports false.
								 adManager.ShowDilaogAd( 100 );
							}
						});
					} else {
						growManager.updatePlayerSizeOnly ();
					}
					// 通常動作
					this.state = AppManager.STATE.NORMAL;
					growManager.updateDayText ();
					waterManager.updateWaterColor ();
					foodManager.updateFoodText ();

					// Page path built from the day count, e.g. day 12 sends "/Boot/Day12".
					GoogleAnalytics.Send(string.Format("/Boot/Day{0}", growManager.getDay().ToString()));

				} else {
					// ゲームオーバー条件が満たされた
					waterManager.updateWaterColor ();
					foodManager.updateFoodText ();
					this.state = AppManager.STATE.DIE;
				}
			}
			break;
		case AppManager.STATE.NORMAL:

			break;
		// Setting WAITING first means ButtonManager, which only accepts input in NORMAL, ignores
		// buttons while the water change runs.
		case AppManager.STATE.WATER_CHANGE:
			// 先に入力受付を遮断しておく
			this.state = AppManager.STATE.WAITING;
			waterManager.changeWater();
			break;
		case AppManager.STATE.WATER_CHANGE_END:
			{
				// The dialog is queued and state returns to NORMAL in the same frame, without
				// waiting for the player to close it.
				_showWaterChangeEndDialog ();
				this.state = AppManager.STATE.NORMAL;
				break;
			}
		case AppManager.STATE.PICTURE:
			// 先に入力受付を遮断しておく
			this.state = AppManager.STATE.WAITING;
			_takePicture();
			break;
		case AppManager.STATE.POOL_LV_UP:
			// 先に入力受付を遮断しておく
			this.state = AppManager.STATE.WAITING;
			_showPoolLvUpDialog();
			break;
		case AppManager.STATE.POOL_LV_RESET:
			// 先に入力受付を遮断しておく
			this.state = AppManager.STATE.WAITING;
			_showPoolLvResetDialog();
			break;
		// The very first death is skipped: when the save key is missing it is written, water and
		// food are reset, and play continues. Every later death hides the player and UI and enters
		// CANT_UPDATE_WAITING. Only the death dialog's callback leaves that state, by setting
		// RESET.
		case AppManager.STATE.DIE:
			// ゲームオーバー

			if (!PlayerPrefs.HasKey ("DIE_COUNT_SAVE_KEY")) {
				// 初回のみ死を回避
				PlayerPrefs.SetInt ("DIE_COUNT_SAVE_KEY", 1);
				this.waterManager.reset ();
				this.foodManager.reset ();
				this.state = AppManager.STATE.NORMAL;
			} else {
				// 表示オモチャ隠す
				this.uiCanvas.SetActive (false);
				this.player.SetActive (false);
				this.waterManager.updateWaterColor ();
				this.foodManager.updateFoodText ();

				this.state = AppManager.STATE.CANT_UPDATE_WAITING;
				_showDieDialog ();
			}
			break;
		case AppManager.STATE.RESET:
			{
				// リセット
				string deviceUniqueIdentifierKey = "DeviceUniqueIdentifier";
				// The stored device identifier is read before the manager resets and written back
				// afterwards. This keeps the value it had before the reset.
				string deviceUniqueIdentifier = string.Empty;

				if (PlayerPrefs.HasKey (deviceUniqueIdentifierKey)) {
					deviceUniqueIdentifier = PlayerPrefs.GetString (deviceUniqueIdentifierKey);
				}

				growManager.reset ();
				foodManager.reset ();
				waterManager.reset ();
				FindObjectOfType<Player> ().ResetPlayerType ();
				FindObjectOfType<Player> ().SetPlayerName (string.Empty);

				if (deviceUniqueIdentifier != string.Empty) {
					PlayerPrefs.SetString (deviceUniqueIdentifierKey, deviceUniqueIdentifier);
				}
				PlayerPrefs.Save ();

				adManager.HideBanner();
				// Reloading the current scene restarts every manager, so Awake and Start run again
				// from saved data.
				Application.LoadLevel (Application.loadedLevel);
			}
			break;
		// Both waiting states do nothing here; only dialog or screenshot callbacks move the state
		// on.
		case AppManager.STATE.WAITING:
			break;
		case AppManager.STATE.CANT_UPDATE_WAITING:
			break;
		}
	}

	/// <summary>
	/// 遊びかた解説ダイアログ表示
	/// </summary>
	public void ShowNewDialog(){
		// Button labels are set before every dialog show, since DialogManager is shared by all the
		// dialogs.
		DialogManager.Instance.SetLabel (
			Define.NORMAL_DIALOG_SELECT_TEXT_1,
			Define.NORMAL_DIALOG_SELECT_TEXT_2,
			Define.NORMAL_DIALOG_SELECT_TEXT_3);
        string title = isLangJa ? "あなたの" + Define.DEFAULT_PLAYER_NAME + "を育てましょう" : "饲养属于你的" + Define.DEFAULT_PLAYER_NAME + "吧！";
        string body = isLangJa ? "育て方はとっても簡単です。\n四日に一度は餌をやり、一週間に一度は水を交換しましょう。\n" + Define.DEFAULT_PLAYER_NAME + "は毎日少しずつ大きくなります。" : "饲养方法非常简单。\n四天喂一次食，一周换一次水。\n" + Define.DEFAULT_PLAYER_NAME + "会每天长大一点。";
        // The feeding hint opens only after the first dialog is submitted.
        DialogManager.Instance.ShowSubmitDialog (title, body, result => {
            string nextTitle = isLangJa ? "さっそく餌をあげてみましょう" : "这就给它喂食吧。";
            string nextBody = isLangJa ? Define.DEFAULT_PLAYER_NAME + "は少しおなかが減っているようです。\n満腹になるまで餌をあげましょう。" : Define.DEFAULT_PLAYER_NAME + "好像有点饿了。\n请将它喂到吃饱吧。";
			DialogManager.Instance.SetLabel (
				Define.NORMAL_DIALOG_SELECT_TEXT_1,
				Define.NORMAL_DIALOG_SELECT_TEXT_2,
				Define.NORMAL_DIALOG_SELECT_TEXT_3);
			DialogManager.Instance.ShowSubmitDialog (nextTitle, nextBody, nextresult => {
			});

		});

		// The water is cleaned right away, not after the dialogs close.
		waterManager.SetWaterClean();

		// 通常動作
		this.state = AppManager.STATE.NORMAL;
	}

	private void _showWaterChangeEndDialog(){

		DialogManager.Instance.SetLabel (
			Define.NORMAL_DIALOG_SELECT_TEXT_1,
			Define.NORMAL_DIALOG_SELECT_TEXT_2,
			Define.NORMAL_DIALOG_SELECT_TEXT_3);
        string title = isLangJa ? "水が綺麗になりました！" : "水干净了！";
        string body = isLangJa ? "一週間に一度は水を交換してあげましょう" : "每周请换一次水。";
		// After submit, the review prompt is tried first. Only if it is not shown does the
		// ad-loading overlay appear, followed by the interstitial.
		DialogManager.Instance.ShowSubmitDialog(title, body, result => {
            if (!_showReviewDialog())
            {
                // The overlay is created before ShowInst so it covers the screen while the ad
                // loads.
                Instantiate(adLoadCanvasPrefab); //広告ロードを遮る
                adManager.ShowInst (1, 0f);
            }
		});
	}

    /// <summary>
    /// Returns true only when it actually opened the review dialog, so the caller can skip the ad.
    /// </summary>
    private bool _showReviewDialog()
    {
        string reviewFlagName = "reviewFlag";
        // A nonzero flag means the prompt was already answered once, so it is never shown again.
        if(PlayerPrefs.GetInt(reviewFlagName, 0) != 0)
        {
            return false;
        }

        // Only offered from day 7 onward.
        if (growManager.getDay() < 7)
        {
            return false;
        }

        // Integer Random.Range excludes its upper bound, so this yields 0 or 1, giving a 50%
        // chance of continuing.
        if (Random.Range(0, 2) != 0)
        {
            return false;
        }

		DialogManager.Instance.SetLabel (
			Define.REVIEW_DIALOG_SELECT_TEXT_1,
			Define.REVIEW_DIALOG_SELECT_TEXT_2,
			Define.REVIEW_DIALOG_SELECT_TEXT_3);

		// The flag is saved whatever the answer; only Yes opens the store page.
		DialogManager.Instance.ShowSelectDialog(Define.REVIEW_DIALOG_TITLE, Define.REVIEW_DIALOG_BODY, result => {
            // はい　いいえ　に関係なく表示はしない
            PlayerPrefs.SetInt(reviewFlagName, 1);

            // GA
            GoogleAnalytics.Send(string.Format("/ReviewDialog/{0}", result ? "yes" : "no"));

            if (result)
            {
                Application.OpenURL(Define.AN_STORE_URL);
            }
        });

        return true;
    }

	private void _showDieDialog(){
		string playerName = this.playerClass.GetPlayerName();
		// ダイアログ
		DialogManager.Instance.SetLabel (
			Define.NORMAL_DIALOG_SELECT_TEXT_1,
			Define.NORMAL_DIALOG_SELECT_TEXT_2,
			Define.NORMAL_DIALOG_SELECT_TEXT_3);
        string title = isLangJa ? playerName + "は死んでしまいました……。\n新しい" + Define.DEFAULT_PLAYER_NAME + "を育てましょう。" : playerName + "死掉了……\n养一条新的" + Define.DEFAULT_PLAYER_NAME + "吧。";
		DialogManager.Instance.ShowSubmitDialog (title, string.Empty, result => {
			// GA
			GoogleAnalytics.Send (string.Format ("/Die/Day{0}", growManager.getDay().ToString ()));
			// The reset happens only after the player submits the dialog; until then state stays
			// CANT_UPDATE_WAITING.
			this.state = AppManager.STATE.RESET;
		});		
	}

	// アプリ全体が起動状態と停止状態が切り替わる時
	void OnApplicationPause(bool pauseStatus)
	{
		Debug.Log ("OnApplicationPause:" + pauseStatus.ToString());
		// Pausing schedules notifications. Resuming sets RESUME, whose Update case clears them and
		// re-checks whether the pet is alive.
		if (pauseStatus){
			this._registerLocalNotifications ();
		} else {
			this.state = AppManager.STATE.RESUME;
		}
	}

	// 写真
	private void _takePicture(){
		// 写真用にボタンをOFF
		buttons.SetActive (false);

		// Buttons are hidden so they are left out of the capture, then restored in the callback
		// before sharing.
		ScreenShot.Instance.Take (imagePath => {
			// 写真用にボタンをON
			buttons.SetActive (true);

			string playerName = FindObjectOfType<Player>().GetPlayerName();

			// 最終的に出力されるテキスト
			string text = Define.SHARE_TEXT + "\n" + Define.SHARE_URL_TEXT;
			// プレイヤー名変換後
			text = text.Replace ("[p1]", playerName);

			// シェア
			GameworksNativeShare.Instance.Share("养育水母的治愈游戏", text, string.Empty, imagePath);

			// Returns to NORMAL only after the share call, ending the WAITING set by the PICTURE
			// case.
			this.state = AppManager.STATE.NORMAL;
		});
	}

	/// ダイアログ表示
	private void _showPoolLvUpDialog(){
		DialogManager.Instance.SetLabel (
			Define.NORMAL_DIALOG_SELECT_TEXT_1,
			Define.NORMAL_DIALOG_SELECT_TEXT_2,
			Define.NORMAL_DIALOG_SELECT_TEXT_3);
        string title = isLangJa ? "水槽を大きくしますか？" : "要换大水缸吗？";
        string body = isLangJa ? "（水槽を大きくすると、" + Define.DEFAULT_PLAYER_NAME + "が今までより小さく見えます）" : "（换了大水缸，" + Define.DEFAULT_PLAYER_NAME + "会显得比现在小）";
        // No sets NORMAL here. Yes only calls incrementPoolLv and leaves state as WAITING in this
        // method.
        DialogManager.Instance.ShowSelectDialog (title, body, result => {
			if(result)
			{
				growManager.incrementPoolLv();
			}
			else
			{
				// 通常動作
				this.state = AppManager.STATE.NORMAL;
			}
		});
	}

	/// <summary>
	/// ダイアログ表示(水槽を初期に戻す)
	/// </summary>
	private void _showPoolLvResetDialog(){
		
		DialogManager.Instance.SetLabel (
			Define.NORMAL_DIALOG_SELECT_TEXT_1,
			Define.NORMAL_DIALOG_SELECT_TEXT_2,
			Define.NORMAL_DIALOG_SELECT_TEXT_3);

        string title = isLangJa ? "水槽を最初の大きさに戻しますか？" : "要将水缸换回原本的大小吗？";
        // Same pattern as the level-up dialog: No returns to NORMAL, while Yes calls resetPoolLv
        // and leaves state unchanged here.
        DialogManager.Instance.ShowSelectDialog (title, string.Empty, result => {
			if(result)
			{
				growManager.resetPoolLv();
			}
			else
			{
				// 通常動作
				this.state = AppManager.STATE.NORMAL;
			}
		});
	}

	/// <summary>
	/// Clears all pending notifications, then schedules fresh ones. Identifiers count up from 0 in
	/// registration order, so each call rebuilds the full set.
	/// </summary>
	private void _registerLocalNotifications() {

		string playerName = this.playerClass.GetPlayerName ();

		Notification.ResetAllLocalNotifications ();
		int identifier = 0;

		// 空腹状態になるまでの秒を取得
		// 空腹50%
		double sec = foodManager.getHungryNoticeSeconds (50);
		// A non-positive value means that hunger level is already reached or not pending, so no
		// notice is scheduled.
		if (sec > 0) {
            string text = isLangJa ? playerName + "が餌を欲しがっています。" : playerName + "想吃东西。";
			Notification.RegisterLocalNotification (identifier++, sec, text);
		}

		// 空腹25%
		sec = foodManager.getHungryNoticeSeconds (25);
		if (sec > 0) {
            string text = isLangJa ? playerName + "がかなり餌を欲しがっています。" : playerName + "非常想吃东西。";
			Notification.RegisterLocalNotification (identifier++, sec, text);
		}

		// 空腹10%
		sec = foodManager.getHungryNoticeSeconds (10);
		if (sec > 0) {
            string text = isLangJa ? "急いで餌をあげてください！　" + playerName + "が死んでしまいそうです！" : "请赶快喂食！　" + playerName + "快要死了！";
			Notification.RegisterLocalNotification (identifier++, sec, text);
		}
			
		// 空腹5%
		sec = foodManager.getHungryNoticeSeconds (5);
		if (sec > 0) {
            string text = isLangJa ? "今すぐ餌をあげてください！　" + playerName + "が死んでしまいそうです！" : "请立刻喂食！　" + playerName + "快要死了！";
			Notification.RegisterLocalNotification (identifier++, sec, text);
		}

		// 水質50%以下
		sec = waterManager.getHalfWaterQualitySeconds ();
		// Water notices follow the same rule: only positive delays are scheduled.
		if (sec > 0) {
            string text = isLangJa ? "水が汚れてきました。" + playerName + "が水を交換してほしそうにしています。" : "水有些脏了。" + playerName + "好像很希望换水的样子。";
			Notification.RegisterLocalNotification (identifier++, sec, text);
		}

		// 水質5%以下
		sec = waterManager.getNearDeathWaterQualitySeconds ();
		if (sec > 0) {
            string text = isLangJa ? "急いで水を交換してあげてください！　" + playerName + "が死んでしまいそうです！" : "请快点换水！　" + playerName + "快要死了！";
			Notification.RegisterLocalNotification (identifier++, sec, text);
		}

		// 次の区切りの日、
		int day = growManager.getDay ();
		// 100で区切るつもりだったが一ヶ月と一年は特別記念日だと思うので、
		// そこだけなんかスペシャルな区切り方にする
		int[] specialMarks = {10, 30, 50, 100, 200, 300, 365};
		// nextMark becomes the first special mark above today. For example, day 45 gives 50 and
		// day 365 gives none.
		int nextMark = 0;
		foreach (int specialMark in specialMarks) {
			if (day < specialMark){
				nextMark = specialMark;
				break;
			}
		}


		// 設定されなかったら100刻み
		if (nextMark == 0) {
			// Past 365, the next multiple of 100 is used. For example, day 420 gives (4+1)*100 =
			// 500.
			nextMark = ((day / 100) + 1) * 100;
		}

		// その区切りまでの秒を取得
		sec = (nextMark - day) * 24 * 60 * 60;
		// 一週間以内なら通知
		if (sec < 7*24*60*60) {
			// Only marks within a week are announced. For example, day 25 gives mark 30 and
			// (30-25)*86400 = 432000 seconds, under 604800, so it is scheduled. Day 20 gives
			// 864000 and is skipped.
			string text = string.Empty;
			if (isLangJa) {
				text = "今日は" + playerName + "がここに来て";
				// Marks 30 and 365 get month and year wording; other marks print the day number.
				if(nextMark == 30) {
					text = text + "1ヶ月の記念日ですね。";
				}else if(nextMark == 365) {
					text = text + "1年の記念日ですね。";
				} else {
					text = text + nextMark + "日の記念日ですね。";
				}
				text = text + "いつもありがとう。";
			} else {
				text = "今天是" + playerName + "来到这里";
				if(nextMark == 30) {
					text = text + "1个月的纪念日。";
				} else if(nextMark == 365) {
					text = text + "1年的纪念日。";
				} else {
					text = text + nextMark + "天的纪念日。";
				}
				text = text + "谢谢你的关照。";
			}

			Debug.Log (sec + ":" + text);
			Notification.RegisterLocalNotification (identifier++, sec, text);
		}

		// 1週間以上放っておいた時用
		for (int i = 2; i <= 10; i++) {
			// i runs from 2 to 10, giving nine reminders at 14, 21 … 70 days after the pause.
			sec = 7*24*60*60*i;
            string text = isLangJa ? Define.DEFAULT_PLAYER_NAME + "のこと、たまには思い出してあげてください…" : Define.DEFAULT_PLAYER_NAME + "的事，也希望你偶尔能想起来……";
			Notification.RegisterLocalNotification (identifier++, sec, text);
		}
	}

	// 観察モード
	public void SetWatchMode(bool flag){

		// テキスト
		texts.gameObject.SetActive(!flag);

		// ボタン
		buttons.gameObject.SetActive(!flag);

		// 観察終了ボタン
		watchEndButton.gameObject.SetActive(flag);

		// 観察モード通知
		this.isWatchMode = flag;

		// インターバル秒初期化
		this.updateIntervalCount = 0f;

		// Leaving watch mode shows an interstitial and restores the banner; entering it hides the
		// banner.
		if (!flag) {
			adManager.ShowInst (1, 0f);
		}

		if (flag) {
			adManager.HideBanner ();
		} else {
			adManager.ShowBanner ();
		}

	}

	// アプリを終了する
	public void QuitApp(){
		// ローカル通知を登録
		this._registerLocalNotifications ();

		// Notifications are registered before quitting, as they are on pause.
		Application.Quit ();
	}

}
