/*
 * Holds the game's tuning values as static members: panel positions and scales, block timing,
 * scores, effect durations, booster and bonus values, world map and battle zone settings, shop
 * prices, starting resources, share text, Tapjoy strings, coupon quantities and combo voice clips.
 * Nothing here runs logic. Other code reads these by name, so changing a value changes behaviour
 * wherever it is read. Most scalars are const, while vectors and arrays are static fields.
 */
using UnityEngine;

//-----------------------------------------------------
//! @brief 게임 설정 데이터
public class PConfig
{
	// : 블럭 조각
	public static readonly Vector3 POS_TILE_PANEL_6 = new Vector3(-208.5f , 247.5f);
	/// <summary>
	/// The suffixes 6 to 9 pair with the matching POS_SLOT_PANEL and SCALE_PANEL entries; the
	/// two-argument Vector3 constructor leaves z at 0.
	/// </summary>
	public static readonly Vector3 POS_TILE_PANEL_7 = new Vector3(-225.5f , 270.5f);
	public static readonly Vector3 POS_TILE_PANEL_8 = new Vector3(-223.5f , 254.5f);
	public static readonly Vector3 POS_TILE_PANEL_9 = new Vector3(-226.5f , 275.5f);

	// : 슬롯 
	public static readonly Vector3 POS_SLOT_PANEL_6 = new Vector3(-173.5f , 212.5f);
	public static readonly Vector3 POS_SLOT_PANEL_7 = new Vector3(-193.5f , 238.5f);
	public static readonly Vector3 POS_SLOT_PANEL_8 = new Vector3(-195.5f , 226.5f);
	public static readonly Vector3 POS_SLOT_PANEL_9 = new Vector3(-201.5f , 250.5f);

	// : 패널 크기
	public static readonly Vector3 SCALE_PANEL_6 = new Vector3(1f,     1f,      1f);
	/// <summary>
	/// Scale shrinks as the suffix grows, from 1 at 6 to 0.72 at 9, while z stays 1.
	/// </summary>
	public static readonly Vector3 SCALE_PANEL_7 = new Vector3(0.91f,  0.911f,  1f);
	public static readonly Vector3 SCALE_PANEL_8 = new Vector3(0.79f,  0.79f,   1f);
	public static readonly Vector3 SCALE_PANEL_9 = new Vector3(0.72f,  0.72f,   1f);

    // : 쿠폰
    public const bool COUPON_TEXT_LENGTH_CHECK = false;

    // : 블럭
    public const float BLOCK_WIDTH = 70f;
    public const float BLOCK_HEIGHT = 70f;
    public const float BLOCK_DRAG_RETURN_DELAY = 0.1f;
    public const float ITEM_MOVING_SPEED = 500f;
    public const float ITEM_MOVING_ACC = 800f;
    public const float HINT_START_DELAY = 5f;
    public const float HINT_WAIT_DELAY = 5f;
    public const float DELETE_SPECIAL_BLOCK_DELAY = 0.1f;
    public const float DELETE_BLOCK_DEC_DELAY_COUNT = 2f;
    public const float DELETE_BLOCK_DEC_DELAY = 0.01f;
    public const float ROCKET_DELETE_DELAY = 0.05f;
    public const float UNICORN_DELETE_BLOCK_DELAY = 0.05f;
    public const float UNICORN_CHANGE_BLOCK_DELAY = 0.05f;
    public const float UNICORN_DELETE_ALL_DELAY = 0.02f;
    public const float BOMB_BOMB_DELAY = 0.1f;
    public const float RANDOM_SKILL_REWARD_RND_PET_SPEED = 1.5f;

    // : 점수
    public const int SCORE_BLOCK_NORMAL = 100;
    public const int SCORE_BLOCK_SPECIAL_ROCKET = 30;
    public const int SCORE_BLOCK_SPECIAL_BOMB = 50;
    public const int SCORE_BLOCK_SPECIAL_UNICORN = 80;
    public const float SCORE_COMBO_RATE = 0.1f;
    public const float RESET_ALL_BLOCK_RATE = 0.1f;

    // : FX
    public const float FX_VIRUS_DELETE_TIME = 2f;
    public const float FX_VIRUS_BOTTLE_DELETE_TIME = 2f;
    public const float FX_BOX_DELETE_TIME = 2f;
    public const float FX_BOX_STEP_DELETE_TIME = 2f;
    public const float FX_BOARD_DELETE_TIME = 2f;
    public const float FX_ZOMBIE_DELETE_TIME = 2f;
    public const float FX_SHIELD_DELETE_TIME = 2f;
    public const float FX_SEED_BOTTLE_DELETE_TIME = 2f;

    // : 부스터
    public const float BOOSTER_PET_DELETE_BLOCK_MOVING_SPEED = 1f;
    public const float BOOSTER_PET_DELETE_END_MOVING_SPEED = 1f;
    public const float BOOSTER_CHANGE_FX_DELAY = 0.5f;
    public const float BOOSTER_CHANGE_POS_MOVING_SPEED = 1f;
    public const int BOOSTER_MOVE_INC = 5;
    public const float BOOSTER_MOVE_INC_DELAY = 0.1f;

    // : 팝업
    public const float POPUP_NO_MORE_MATCH_RESET_DELAY = 0.5f;
    public const float POPUP_NO_MORE_MATCH_CLOSE_TIME = 1f;

    // : 보너스
    public const float BONUS_CHANGE_INIT_DELAY = 0.6f;
    public const float BONUS_CHANGE_DEC_DELAY = 0.2f;
    public const float BONUS_CHANGE_MIN_DELAY = 0.1f;
    public const float ARROW_DELAY = 0.2f;
    public const float ARROW_MOVING_SPEED = 0.05f;
    public const float BULLET_MOVING_SPEED = 0.05f;
    public const int MAX_CHANGE_ZOMBIE = 10;
    public const int ADD_MOVE_BERRY = 10;
    public const int ADD_MOVE = 5;
    public const int ADD_MOVE_FREE = 2;

    // : 월드맵
    public const float NAVI_MOVING_SPEED = 100f;
    public const float WORLDMAP_GROUND_DELAY = 0.02f;
    public const int WORLDMAP_GROUND_INC = 5;
    public const float WORLDMAP_CLEAR_OBJECT_DELAY = 0.3f;
    public const int UNLOCK_STAGE_BERRY = 20;
    public const int LAB_OPEN_LV = 4;

    // : 배틀존
    public const int BATTLEZONE_OPEN_LV = 21;
    public const int BATTLEZONE_TIME = 601;
    public const int BATTLEZONE_BATTLE_TIME = 60;
    public const int BATTLEZONE_TIME_ADD_BY_INVITE = 60;
    public const int BATTLEZONE_ACTIVITY_DEC = 120;
    public const int BATTLEZONE_ACTIVITY_DEFAULT = 5;
    public const int BATTLEZONE_ACITIVTY_INC_BY_CLOVER = 20;

    // : 상점
    public const int SHOP_VIP_CLOVER = 50;
    public const int SHOP_VIP_CLOVER_INC_DAY = 5;
    public const int BERRY_SHOP_FREE_REWARD = 1;
    /// <summary>
    /// 144 berries against 8 hearts works out to 18 berries per heart.
    /// </summary>
    public const int HEART_SHOP_DEC_BERRY = 144;
    public const int HEART_SHOP_INC_HEART = 8;

    // : 초기값
    public const int INIT_CLOVER = 20;
    public const int INIT_HEART = 5;
    public const int INIT_BERRY = 50;
    public const int INIT_CHESTNUT = 0;
    public const float INIT_NUTPOINT = 0f;
    public const float INIT_GOALPOINT = 50f;
    public const int MAX_HEART = 5;
    /// <summary>
    /// 1800 seconds is 30 minutes; INIT_HEART and MAX_HEART are both 5.
    /// </summary>
    public const int HEART_REFILL_TIME_SEC = 1800;
    public const int NEEDCLOVER = 6;

    // : Facebook
    public const string FB_URL = "https://www.facebook.com/games/?fbs=-1&app_id=YOUR_FACEBOOK_APP_ID";
    public const string FB_SHARE_IMAGEURL = "https://goo.gl/placeholder";
    public const string FB_SHARE_TITLE_KR = "펫 크러쉬 좀비";
    public const string FB_SHARE_CAPTION_KR = "감염된 펫이 있어도, 얼음으로 바뀐 펫이 있어도, 좀비가 자리를 바꿔도, 당황하지말고 매칭!!";
    public const string FB_SHARE_DESC_KR = "게임하는데 스트레스 받을 필요 있나요?!";
    public const string FB_SHARE_TITLE_EN = "Pet Crush Zombie";
    public const string FB_SHARE_CAPTION_EN = "Even if infected pets or pets turned into ice, do not panic! JUST MATCHING!";
    public const string FB_SHARE_DESC_EN = "Do you need to be stressed to play game?";
    public const string FB_SHARE_TITLE_JP = "ペットクラッシュゾンビ";
    public const string FB_SHARE_CAPTION_JP = "たとえあなたが恋人になってゾンビに感染したとしても、ゾンビは動いて動揺しないでください!";
    public const string FB_SHARE_DESC_JP = "あなたは遊ぶためにストレスを感じる必要がありますか?";
    public const string FB_SHARE_TITLE_CN = "宠物压碎僵尸";
    public const string FB_SHARE_CAPTION_CN = "即使你有宠物变成冰，感染僵尸，僵尸会动，不要惊慌，匹配!";
    public const string FB_SHARE_DESC_CN = "你需要强调玩吗?";
    public const string FB_SHARE_TITLE_BR = "Pet Crush Zombie";
    public const string FB_SHARE_CAPTION_BR = "Mesmo se você tiver amizade transformada em gelo, infectada com zumbis, os zumbis se moverão, não entre em pânico, combinem!";
    public const string FB_SHARE_DESC_BR = "Você precisa ser estressado para jogar?";

    // : Tapjoy
    public const string TAPJOY_SDK_KEY = "YOUR_TAPJOY_SDK_KEY";
    public const string TAPJOY_OFFERWALL = "OfferWall";
    public const string TAPJOY_CLOSE_BERRY_SHOP = "CloseBerryShop";
    public const string TAPJOY_WORLDMAP = "Worldmap";
    public const string TAPJOY_LEVEL_CLEAR = "LevelClear";
    public const string TAPJOY_LEVEL_6 = "Level6";
    public const string TAPJOY_LEVEL_20 = "Level20";
    public const string TAPJOY_LEVEL_35 = "Level35";

    // : 쿠폰 수량
    public const int IGAWORKS_COUPON_SAMPLES = 246;
    public const int IGAWORKS_COUPON_QNT_Review = 180;
    public const int IGAWORKS_COUPON_QNT_Game_Suttle = 265;
    public const int IGAWORKS_COUPON_QNT_Gold_Spoon = 510;
    public const int IGAWORKS_COUPON_QNT_Play_X4 = 50;

    // : 사운드 - Combo
    public static string[] SOUND_VOICE_2_COMBO = 
    {
        "Sounds/Voice (Yeah)",
        "Sounds/Voice (So good)",
    };
    public static string[] SOUND_VOICE_4_COMBO = 
    {
        "Sounds/Voice (That's cool)",
        "Sounds/Voice (Good job)",
        "Sounds/Voice (wow)",
    };
    public static string[] SOUND_VOICE_6_COMBO = 
    {
        "Sounds/Voice (Great)",
        "Sounds/Voice (Fantastic)",
        "Sounds/Voice (Excellent)",
    };

	// : Skill 
	public static readonly int LAB_NODE_COUNT = 9;
    public static readonly int LAB_UNLOCK_BERRY = 50;
	/// <summary>
	/// Readonly fixes only the array reference, and its six elements can still be written; the
	/// values are stored as given, not as running totals like PRouletteCsv's ratios.
	/// </summary>
	public static readonly int[] BATTLEZONE_ACTIVITY_RATE = 
	{
        25, 10, 15, 20, 50, 60,
	};

}
