/*
 * Gathers settings and names shared across the game into static members: switches for debug, asset
 * bundle loading, encryption and preloading, server addresses, frame rate and UI reference size,
 * two area bit masks, package and signing values, file and folder names for versioned asset bundle
 * data, scene paths, Unity storage paths read once, and a preload list for the first battle. The
 * smaller classes below hold only string constants for attach joints, tags, layers and NavMesh
 * areas, so code names them in one place instead of repeating literals. Nothing here has behavior
 * beyond static initialization, and the one derived address depends on WebUrl being declared above
 * it.
 */
using UnityEngine;
using StringDictionary = System.Collections.Generic.Dictionary<string, string>;

public class Const
{
    /// <summary>
    /// These are static fields rather than const, so other code can change them at runtime and
    /// every reader then sees the new value.
    /// </summary>
    public static bool DebugMode = false;
    public static bool TempDebug = false;
    public static bool UseAssetBundle = true;
    public static bool AssetBundleEncry = true;
    public static bool LoadAssetsAsync = true;
    public static bool CheckPreLoad = true;
    public static int GameFrameRate = 60;
    public static string WebUrl = "http://203.0.113.10:8888/";
    /// <summary>
    /// Static initializers run in declaration order, so WebUrl is already set here; the value is
    /// computed once, and later changes to WebUrl do not update it.
    /// </summary>
    public static string ServerStateUrl = WebUrl + "serverstate";
    public static string ServerConfigUrl = "http://203.0.113.11/q5/server_config_release.json";
    /// <summary>
    /// Matches kWidth and kHeight below, so the three values have to change together.
    /// </summary>
    public static Vector2 referenceResolution = new Vector2(1280f, 720f);
    public const string kAnimatorStateParam = "state";
    /// <summary>
    /// Each bit n selects area index n, so this mask covers areas 0 and 1.
    /// </summary>
    public static int kLandAreaMask = (1 << 0) | (1 << 1);   // kLand = 3
    /// <summary>
    /// Only area 2 is set, so this mask shares no bit with kLandAreaMask and ANDing the two gives
    /// 0.
    /// </summary>
    public static int kAirAreaMask = (1 << 2);   // kAir = 4
    public const string kTestVersion = "-1.-1.-1";
    public const int kTestVersionCode = 1;
    public const string kIdentifier = "com.lannotro.game.q5";
    public const string kIdentifierFor6waves = "com.dranonex.kingdoms";
    public const string kKeystorePathFor6waves = "cylefen.keystore";
    public const string kKeystorePassFor6waves = "KEYSTORE_PASSWORD";
    public const string kKeyaliasNameFor6waves = "cylefen";
    public const string kKeyaliasPassFor6waves = "KEYALIAS_PASSWORD";

    /// <summary>
    /// kManifestFileName and kAssetRelaPath below hold the same text but are separate names, so
    /// either can change without the other.
    /// </summary>
    public const string kLocalRootName = "resources";
    public const string kVersionFileName = "version";
    public const string kManifestFileName = "asset_bundle";
    public const string kAssetBundleSizeFileName = "asset_bundle_size.json";
    public const string kABListFileName = "asset_bundle_list.json";
    /// <summary>
    /// The {0} placeholder is for string.Format; formatting with 12 gives
    /// asset_bundle_list_12.json.
    /// </summary>
    public const string kABListFileNameWithVersion = "asset_bundle_list_{0}.json";
    public const string kAssetRelaPath = "asset_bundle";
    public const string kAssetListFileName = "asset_list.json";
    public const string kLuaPath = "lua";
    public const string kLogFileName = "log_info.txt";
    public const string kLoggerAgentFileName = "loggeragent.txt";
    public const string ANDROID_APPID = "ANDROID_APP_ID";
    public const string IOS_APPID = "IOS_APP_ID";
    public const string kLogoPath = "Video";
    /// <summary>
    /// The collection initializer calls Add, so a repeated key throws during static initialization
    /// and makes all of Const unusable; the dictionary itself stays mutable at runtime.
    /// </summary>
    public static StringDictionary kSpecScenes = new StringDictionary()
	{
		// lua中引用
		{"login", "Assets/Resources/Scenes/login.unity"},

		// 在BattleMain中引用
		{"empty", "Assets/Resources/Scenes/empty.unity"},
	};

    /// <summary>
    /// These Unity paths are read once, when Const's static fields are initialized, and are then
    /// reused without being refreshed.
    /// </summary>
    public static readonly string dataPath = Application.dataPath;

    public static readonly string persistentDataPath = Application.persistentDataPath;
    public static readonly string temporaryCachePath = Application.temporaryCachePath;
    public static readonly string streamingAssetsPath = Application.streamingAssetsPath;

	/// <summary>
	/// As const, these values are copied into each caller when it compiles, unlike the static
	/// fields above.
	/// </summary>
	public const int kWidth = 1280;
	public const int kHeight = 720;

    /// <summary>
    /// Entries are joined by commas without spaces, so splitting on ',' gives each path exactly; a
    /// stray space would become part of a name.
    /// </summary>
    public static readonly string firstBattlePreloadAssetBundleNames = "assets/scenes/s01001/s01001.assetbundle,assets/scenes/s01001/res.assetbundle,assets/prefabs/others/shadowprojector.assetbundle,assets/ui/chatting.assetbundle,assets/ui/dialog.assetbundle,assets/prefabs/others/clickearth.assetbundle,assets/prefabs/others/npcchoosecircle.assetbundle,assets/ui/task.assetbundle,assets/scenes/s01101/s01101.assetbundle,assets/scenes/s01101/res.assetbundle,assets/prefabs/char/c1064.assetbundle,assets/prefabs/build/b201011.assetbundle,assets/ui/blood.assetbundle,assets/prefabs/build/b20101.assetbundle,assets/prefabs/char/h2401.assetbundle,assets/prefabs/build/b201013.assetbundle,assets/prefabs/skill/hero2.assetbundle,assets/prefabs/skill/soldier.assetbundle,assets/effects/e_fly.assetbundle,assets/prefabs/audio/unit/attack/human/yx-bz0204.assetbundle,assets/prefabs/audio/unit/attack/orc/yx-bz0210.assetbundle,assets/prefabs/audio/unit/attack/yx-bz0022.assetbundle,assets/prefabs/char/c1062.assetbundle,assets/prefabs/build/b25301.assetbundle,assets/prefabs/char/c1041.assetbundle,assets/prefabs/char/c1042.assetbundle,assets/prefabs/char/c1043.assetbundle,assets/prefabs/char/c1044.assetbundle,assets/prefabs/char/c1045.assetbundle,assets/prefabs/char/c2041.assetbundle,assets/prefabs/char/c2081.assetbundle,assets/prefabs/char/c3041.assetbundle,assets/prefabs/others/shadow.assetbundle,assets/prefabs/skill/build.assetbundle,assets/prefabs/skill/p_skill004_fly.assetbundle,assets/prefabs/skill/publicbuff.assetbundle,assets/prefabs/others/p_sys_waterout01.assetbundle,assets/prefabs/char/c1074.assetbundle,assets/prefabs/char/c1103.assetbundle,assets/prefabs/char/h1103.assetbundle,assets/prefabs/skill/p_common002.assetbundle,assets/prefabs/build/b201061.assetbundle,assets/prefabs/build/b20105.assetbundle,assets/prefabs/build/b201053.assetbundle,assets/prefabs/build/b20106.assetbundle,assets/prefabs/build/b201063.assetbundle,assets/prefabs/build/b20103.assetbundle,assets/prefabs/char/h1502.assetbundle,assets/prefabs/build/b201033.assetbundle,assets/prefabs/build/b201031.assetbundle,assets/prefabs/build/b20502.assetbundle,assets/prefabs/build/b40104.assetbundle,assets/prefabs/build/b20501.assetbundle,assets/prefabs/build/b10201.assetbundle,assets/prefabs/others/watereffectmedium.assetbundle,assets/prefabs/others/p_sys_crystalout01.assetbundle,assets/prefabs/others/goldeffectmedium.assetbundle,assets/prefabs/skill/hit.assetbundle,assets/prefabs/build/b201021.assetbundle,assets/prefabs/build/b201041.assetbundle,assets/prefabs/build/b201051.assetbundle,assets/prefabs/build/b20102.assetbundle,assets/prefabs/build/b20104.assetbundle,assets/prefabs/build/b201023.assetbundle,assets/prefabs/build/b201043.assetbundle,assets/prefabs/build/b201071.assetbundle,assets/prefabs/build/b20107.assetbundle,assets/prefabs/others/bottomquad2.assetbundle,assets/prefabs/build/b201073.assetbundle,assets/prefabs/others/p_sys_goldout01.assetbundle,assets/prefabs/build/b20201.assetbundle,assets/prefabs/build/b31001.assetbundle,assets/prefabs/build/b30403.assetbundle,assets/prefabs/build/b30203.assetbundle,assets/prefabs/build/b20402.assetbundle,assets/prefabs/build/b20301.assetbundle,assets/prefabs/build/b30401.assetbundle,assets/prefabs/char/c4021.assetbundle,assets/prefabs/build/b20901.assetbundle,assets/prefabs/build/b30201.assetbundle,assets/prefabs/build/b10301.assetbundle,assets/prefabs/build/b20905.assetbundle";

}

/// <summary>
/// Letter case varies between these names (gua_L_hand beside gua_head), so any new or changed value
/// must keep the exact text.
/// </summary>
public class AttachJoint
{
    public const string kHead = "gua_head";          // 头部
    public const string kHandL = "gua_L_hand";       // 左手
    public const string kHandR = "gua_R_hand";       // 右手
    public const string kCenter = "gua_spine";       // 躯干
    public const string kGround = "gua_buff";        // 脚底
    public const string kFire = "gua_fire";          // 头顶状态
    public const string kHp = "gua_hp";              // 头顶hp
    public const string kBottom = "gua_dizuo";       // 低座（建筑）
    public const string kWeapon01 = "gua_weapon01";  // 武器传点1
    public const string kWeapon02 = "gua_weapon02";  // 武器传点2
    public const string kBody01 = "gua_body01";      // 身体传点1
    public const string kBody02 = "gua_body02";      // 身体传点2
    public const string kBody03 = "gua_body03";      // 身体传点3
    public const string kHit01 = "gua_hit01";        // 受击传点1
}

/// <summary>
/// Untagged, MainCamera and Player are Unity's built-in tags; the rest exist only if defined in the
/// project's tag settings, and Unity reports an error when code looks up a tag that is not defined.
/// </summary>
public class Tag
{
    public const string kUntagged = "Untagged";   // 未赋值

    public const string kWarrior = "warrior"; // 战争中出现的角色
    public const string kLand = "land"; // 地表
    public const string kGrave = "grave"; // 坟场

    public const string kUICamera = "UICamera"; // UI摄像机
    public const string kMainCamera = "MainCamera"; // 正交投影摄像机
    public const string kBottomQuad = "BottomQuad"; // 海水平面
    public const string kUIRoot = "UIRoot"; // UI的根节点
    public const string kNpc = "Npc"; // NPC
    public const string kPlayer = "Player"; // 玩家
    public const string kGuide = "guide";
    public const string kUnlockAreas = "UnlockAreas";   // 障碍物
    public const string kUnHighLight = "UnHighLight"; // 高亮状态
    public const string kUIEffect = "UIEffect";   // UI特效顺序管理
    public const string kObstacle = "Obstacle";  // 障碍物，在草丛中用到，草丛算部分遮挡物体（Object Up-Front）
    public const string kGameManager = "GameManager";
}

/// <summary>
/// UI and Default are built-in Unity layers; for any other name not set in the project's layer
/// settings, LayerMask.NameToLayer returns -1.
/// </summary>
public class LayerName
{
    public const string kUI = "UI";
    public const string kUnit = "unit";
    public const string kGround = "ground";
    public const string kSprite = "sprite";
    public const string kRTHero = "RTHero";
    public const string kDefault = "Default";
    public const string kSkillPresentation = "SkillPresentation";
    public const string kMainSkill = "MainSkill";
    public const string kUnlockAreas = "UnlockAreas";
    public const string kBroken = "Broken"; // 地图碎块，和Ground分开，防止从底部穿入
    public const string kLight = "Light"; // 射光层，和Ground分开，防止从底部穿入
    public const string kMovie = "Movie";
}

/// <summary>
/// Walkable is Unity's built-in NavMesh area with index 0.
/// </summary>
public class NavMeshAreaName
{
    public const string kWalkable = "Walkable";
}
