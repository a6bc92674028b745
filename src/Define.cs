/*
 * Holds app-wide settings as static fields: the version and IDs that form a shared query string,
 * request URLs built on one root, store links, and dialog labels chosen by system language.
 * Everything is computed once by the type's static initializer, in declaration order, so derived
 * strings such as the URLs and share text capture their parts at that moment. Fields that read
 * Application.systemLanguage fix the language on first use of the class. Assigning a field later
 * does not rebuild the strings derived from it.
 */
using UnityEngine;

/// <summary>
/// All members are static, so callers such as GrowManager read them as Define.X without an
/// instance.
/// </summary>
public class Define : MonoBehaviour {

	//デバッグモード
	public static bool DEBUG_MODE = false;

	//バンドル情報
	public static string BUNDLE_VERSION    = "4.6";      // バンドルバージョン
	public static string APP_ID            = "jellyfish";       // 水母アプリの管理ID

	//デフォルトの通信先
	public static string OS_NAME = "android"; // OS名
	public static string SERVER_NOTICE_ROOT_URL = "http://myappnotice.example/"; // お知らせサーバーのルートURL
	/// <summary>
	/// Built from the three fields above, which must stay declared before it. With the values shown
	/// it yields ?appid=jellyfish&amp;osname=android&amp;version=4.6, and each request URL below
	/// appends it after its path.
	/// </summary>
	public static string DEFAULT_SERVAER_PARAM = "?appid=" + APP_ID + "&osname=" + OS_NAME + "&version=" + BUNDLE_VERSION; // デフォルトのパラメータ
	public static string SERVER_NOTICE_URL = SERVER_NOTICE_ROOT_URL + DEFAULT_SERVAER_PARAM; // 通知先のURL

	/*
     * 広告種別を取得するURL
     */
	public static string SERVER_ADTYPE_URL = SERVER_NOTICE_ROOT_URL + "adType_index" + DEFAULT_SERVAER_PARAM; // 広告の種類を取得出来る

	/*
     * 端末間データ引き継ぎする情報を登録、取得するURL
     */
	public static string DATA_TRANSFER_GET_URL = SERVER_NOTICE_ROOT_URL + "dataTransfer_get" + DEFAULT_SERVAER_PARAM; // ユーザ登録情報取得
	/// <summary>
	/// Get and add share the root and query string and differ only in their path segment.
	/// </summary>
	public static string DATA_TRANSFER_ADD_URL = SERVER_NOTICE_ROOT_URL + "dataTransfer_add" + DEFAULT_SERVAER_PARAM; // ユーザ登録情報更新


	//雑多URL
	public static string OTHER_APPS_URL = "https://www.publisher.example/";

	//プライバシーポリシー
	public static string POLICY_URL = "https://www.publisher.example/static/PrivacyPolicy.html";

	//ストアURL
	public static string IOS_STORE_ID = "IOS_STORE_ID_PLACEHOLDER";
	/// <summary>
	/// Only SystemLanguage.Japanese gets the jp path; every other language gets the path without a
	/// region. IOS_STORE_ID must stay declared above, because a static string read before its
	/// initializer runs is null and would add nothing to the concatenation.
	/// </summary>
	public static string IOS_STORE_URL = (Application.systemLanguage == SystemLanguage.Japanese) ? "https://itunes.apple.com/jp/app/id" + IOS_STORE_ID : "https://itunes.apple.com/app/id" + IOS_STORE_ID;

	public static string AN_STORE_URL = "https://play.google.com/store/apps/details?id=com.example.jellyfish";

	public static string DEFAULT_PLAYER_NAME = (Application.systemLanguage == SystemLanguage.Japanese) ? "クラゲ" : "水母";

	//アプリタイトル
	public static string APP_TITLE = (Application.systemLanguage == SystemLanguage.Japanese) ? "クラゲ育成" : "Jellyfish Aquarium";

	//共有テキスト
	public static string SHARE_TEXT = (Application.systemLanguage == SystemLanguage.Japanese) ? "うちの[p1]がここまで大きくなりました。" : "See my [p1]";
	/// <summary>
	/// Combines the already-resolved store URLs, so the share text carries whichever store path was
	/// chosen for IOS_STORE_URL.
	/// </summary>
	public static string SHARE_URL_TEXT = "[iPhone] " + IOS_STORE_URL + "\n" + "[Android] " + AN_STORE_URL;

	//レビューダイアログ
	public static string REVIEW_DIALOG_TITLE = (Application.systemLanguage == SystemLanguage.Japanese) ? "遊んでくれてありがとうございます！" : "Thank you for playing!";
	public static string REVIEW_DIALOG_BODY = (Application.systemLanguage == SystemLanguage.Japanese) ? "もしこのアプリを気に入ったら、レビューを書いて応援していただけませんか？\n1分で終わります！" : "If you enjoy playing this app, would you mind taking a moment to rate it?\n\n It won't take more than a minute.";
	/// <summary>
	/// Each label repeats the language test on its own; Japanese selects the first value and every
	/// other language selects the second.
	/// </summary>
	public static string REVIEW_DIALOG_SELECT_TEXT_1 = (Application.systemLanguage == SystemLanguage.Japanese) ? "応援する" : "立即评价";
	public static string REVIEW_DIALOG_SELECT_TEXT_2 = (Application.systemLanguage == SystemLanguage.Japanese) ? "断る" : "拒绝";
	public static string REVIEW_DIALOG_SELECT_TEXT_3 = (Application.systemLanguage == SystemLanguage.Japanese) ? "閉じる" : "关闭";

	//汎用確認ダイアログ
	public static string NORMAL_DIALOG_SELECT_TEXT_1 = (Application.systemLanguage == SystemLanguage.Japanese) ? "OK" : "确定";
	public static string NORMAL_DIALOG_SELECT_TEXT_2 = (Application.systemLanguage == SystemLanguage.Japanese) ? "キャンセル" : "取消";
	public static string NORMAL_DIALOG_SELECT_TEXT_3 = (Application.systemLanguage == SystemLanguage.Japanese) ? "閉じる" : "关闭";

	//お知らせダイアログ
	public static string NOTICE_DIALOG_SELECT_TEXT_1 = (Application.systemLanguage == SystemLanguage.Japanese) ? "OK" : "OK";
	/// <summary>
	/// Both languages share the first notice label; only the second one differs.
	/// </summary>
	public static string NOTICE_DIALOG_SELECT_TEXT_2 = (Application.systemLanguage == SystemLanguage.Japanese) ? "キャンセル" : "No thanks";

	//広告
	public const string IMOBILE_PERTNER_ID          = "IMOBILE_PARTNER_ID_PLACEHOLDER";         // IMOBILE Partner ID
	/// <summary>
	/// These are const rather than static, so their values are compiled into each referencing site
	/// as literals.
	/// </summary>
	public const string IMOBILE_MEDIA_ID            = "IMOBILE_MEDIA_ID_PLACEHOLDER";
	public const string IMOBILE_DIALOG_MEDIA_ID     = "IMOBILE_DIALOG_MEDIA_ID_PLACEHOLDER";
	public const string IMOBILE_DIALOG_SPOT_ID      = "IMOBILE_DIALOG_SPOT_ID_PLACEHOLDER";
}
