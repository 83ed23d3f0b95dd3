/*
 * Declares shared enumerations, parameterless callback delegates and two interfaces that are used
 * across the game. They cover enable-able menu actions, crop states, platforms, quest kinds,
 * social states, shop and item categories, entity and map object kinds, ad event codes, vehicle
 * states, view and loop options, and tutorial steps. Every type sits in the global namespace, so
 * scripts need no using directive. Members are numbered in declaration order except where a value
 * is pinned explicitly, and pinning leaves unnamed gaps.
 */
using System;
using System.ComponentModel;
using System.Resources;
using UnityEngine;

#region Menu
/// <summary>
/// Values follow declaration order, so inserting a member anywhere but the end renumbers every
/// later action wherever these are kept as numbers.
/// </summary>
public enum EnableAction
{
    MAP_SCROLL,
    MAP_ZOOM,
    CONTROL,
    SETTINGS_OPEN,
    LEVELUP_HIDE,
    TRANING_OK,
    CAM_AT_PLACE,
    NAW_CLOSE,
    NA_BUY,
    SHOP_OPEN,
    SHOP_CLOSE,
    SHOP_BUY,
    SHOP_REMOVE,
    SHOP_PAGE_SWITCH,
    STORE_OPEN,
    BANK_OPEN,
    MOB_QUEST_OPEN,
    MOB_QUEST_CLOSE,
    MOB_CAN_MOVE,
    MOB_SALE,
    MOB_FOLLOW,
    MOB_COME,
    CAR_DESK_CLOSE,
    CAR_DESK_DELETE,
    CAR_DESK_OPEN,
    CAR_DESK_SWITCH,
    CAR_SEND,
    CAR_CLICK,
    CAR_FOLLOW,
    CAR_COME,
    TERRAIN_OPEN,
    RATE_OPEN,
    FRIENDS_OPEN,
    FRIEND_VISIT,
    FRIEND_SEND_GIFT,
    FRIENDS_INIT,
    FRIENDS_GO_HOME,
    QUEST_CHECK,
    QUEST_OPEN,
    HIDDEN_GEN,
    HIDDEN_HELP,
    HIDDEN_HIT,
    FACTORY_UP,
    COST_BOOST_PRICE,
    FACTORY_ADD,
    FACTORY_UPGRADE,
    ENTITY_PLANT,
    ENTITY_HARVEST,
    ENTITY_GET_TARGET,
    ENTITY_PLACED_DOCK,
    ENTITY_PLACED_BUILD,
    ENTITY_TIMER_END,
    ENTITY_BOOST,
    ENTITY_DROP,
    ENTITY_DROP_TABLE,
    ENTITY_SEED_SHOW,
    ENTITY_TIMER_SHOW,
    REPAIR_CLOSE,
    TOWNSHOP_CLOSE,
    TOWNSHOP_SELL,
    TOWNSHOP_ADD,
    TOWNSHOP_PM,
    TOWNSHOP_REPAIR,
    TOWNSHOP_ADDWORKER,
    TOWNSHOP_REP_SHOW,
    TOWNSHOP_SHOW,
    WHARF_CLICK,
    TAPJOY_SHOW,
    MENU_LEAVE_ACTIVE,
    MENU_LEAVE_EMPTY,
}
#endregion
#region EnumClasses
public enum CharacterAction
{
    action,
    sit,
    eat,
}

/// <summary>
/// Types of properties
/// </summary>
public enum PlaintState
    : int
{
    /// <summary>
    /// EMPTY is 0 and NONE, declared last, is 6, so a default-initialised field reads as EMPTY, not
    /// NONE.
    /// </summary>
    EMPTY,
    SOW,
    GROW,
    READY,
    HARVEST,
    BROKEN,
    NONE
}
#region level config info

#endregion
#region player info

/// <summary>
/// WorkDir type
/// </summary>
public enum PlatformTypes : byte
{
    /// <summary>
    /// No member has value 1: AMAZON is pinned to 2 and IOS to 3, so WEB is 4 and EDITOR is 5.
    /// Casting 1 still gives a value that matches no member.
    /// </summary>
    ANDROID,
    AMAZON = 2,
    IOS = 3,
    WEB,
    EDITOR,
}
#endregion
#region QST

/// <summary>
/// Actions with quests
/// </summary>
[Serializable]
public enum StoryQuestType
{
    /// <summary>
    /// NONE is declared last, with value 7, so the default value 0 is ENTITY.
    /// </summary>
    ENTITY,
    STATE,
    TOWNSTATE,
    SPENDITEM,
    GETITEM,
    SPECIAL,
    SPEEDUP,
    NONE,
}

/// <summary>
/// Story quest priority
/// </summary>
[Serializable]
public enum StoryQuestPriority
{
    Minor,
    Major
}
#endregion
#region QC

/// <summary>
/// Facebook quest stages
/// </summary>
public enum FBQuestStage
{
    NONE,
    LOGIN,
    LIKE,
    INVITE,
}

public enum friendInviteState
{
    NONE,
    CHOOSEN,
    SENT,
    INVITED,
}

public delegate void SocialPicLoaded();
#endregion

#region Shop

public enum ShopCategory
{
    Farm,
    Decorations
}
#endregion
/// <summary>
/// WorkDir type
/// </summary>
public enum MapCellState : byte
{
    /// <summary>
    /// Can watch
    /// </summary>
    NotMy,
    /// <summary>
    /// Can't watch, can't build
    /// </summary>
    Disabled,
    /// <summary>
    /// For a while storage
    /// </summary>
    Closed,
    /// <summary>
    /// Everything is awesome
    /// </summary>
    Usable,
}
#endregion

#region Tapjoy
public enum ItemCategory
{
    HIDDEN,
    SEED,
    PRODUCT,
    TOOL,
    EXPERIENCE,
}
public enum TapjoyViewType
{
    OFFERWALL,
    FULL_SCREEN_AD,
    VIDEO_AD
}
public enum TapjoyDisplayAdSize
{
    /// <summary>
    /// Each Description holds the size as a width-by-height string, which can be read back through
    /// DescriptionAttribute using reflection.
    /// </summary>
    [Description("320x50")]
    SIZE_320X50,
    [Description("640x100")]
    SIZE_640X100,
    [Description("768x90")]
    SIZE_768X90
}
/// <summary>
/// Every callback receives the TapjoyEvent it concerns, so one implementer can handle several
/// events. ContentIsReady also passes an int status, and SendEventFailed passes an error string.
/// </summary>
public interface ITapjoyEvent
{
    void SendEventSucceeded(TapjoyEvent tapjoyEvent, bool contentIsAvailable);
    void SendEventFailed(TapjoyEvent tapjoyEvent, string error);
    void ContentIsReady(TapjoyEvent tapjoyEvent, int status);
    void ContentDidAppear(TapjoyEvent tapjoyEvent);
    void ContentDidDisappear(TapjoyEvent tapjoyEvent);
    void DidRequestAction(TapjoyEvent tapjoyEvent, TapjoyEventRequest tapjoyEventRequest);
}
/// <summary>
/// Editor\WorkDir shematTypes
/// </summary>
public enum EntityTypes : byte
{
    /// <summary>
    /// Byte-backed: the twenty members take the values 0 to 19.
    /// </summary>
    NONE,
    GARDENBED,
    ANIMAL,
    HOUSE,
    FACTORY,
    STORAGE,
    MOB,
    CAR,
    TREE,
    BUILDING,
    WILD,
    PADDOCK,
    TERRITORY,
    FRUIT,
    MINE,
    MAILBOX,
    DEADPLANT,
    DECOR,
    THRONE,
    CLICKER
}
/// <summary>
/// Tapjoy events
/// </summary>
public enum TJEvents : byte
{
    none,
    abandon_in_app_purchase,
    achievement,
    app_launch,
    /// <summary>
    /// Pinning this member to 5 and level_up to 9 leaves 4, 7 and 8 unnamed. The members after
    /// level_up count on from 9 up to out_of_ruby at 14.
    /// </summary>
    insufficient_currency_to_purchase = 5,
    in_app_purchase,
    level_up = 9,
    not_enought,
    daily_bonus,
    friend_visit,
    shop_repaired,
    out_of_ruby
}

/// <summary>
/// Both take no arguments and return nothing, so any parameterless void method can be attached to
/// either.
/// </summary>
public delegate void ClickHandler();
public delegate void PlayerHandler();
#endregion

#region Map
public enum mapObjectType : byte
{
    None,
    Entity,
    /// <summary>
    /// Pinning Garbage to 4 leaves 2 and 3 unnamed; Chest, HOB and Flower follow as 5, 6 and 7.
    /// </summary>
    Garbage = 4,
    Chest,
    HOB,
    Flower
}
public enum DropType
{
    NONE,
    FIELD,
    TABLE
}
#endregion
/// <summary>
/// Byte-backed, from None at 0 to Challenge at 5; the default value is None.
/// </summary>
public enum QuestComplexity : byte
{
    None,
    Premade,
    Tutorial,
    Easy,
    Normal,
    Challenge,
}

public enum CraftComplexetyType : byte
{
    None,
    Plant,
    Pet,
    Factory,
}
#region Others

public enum chestType : byte
{
    IRON,
    BRONZE,
    SILVER,
    GOLD
}

public enum carDestEnum
{
    SIMPLE,
    SHOP_PRODUCT,
    SHOP_MONEY,
}

public enum carStateEnum
{
    IDLE,
    DONE,
    DELIVER,
    RETURN,
}

public enum changeViewType
{
    NONE,
    RANDOM,
    SERIESLY,
    TODEFAULT,
    MOVING,
    MOVINGBACK,
}

public enum loopType
{
    NONE,
    PERMANENT,
    DELAYED,
    SYNC,
}

public enum mirrorType
{
    NOCHANGE,
    YES,
    NO,
    RANDOM,
}

#endregion
#region iClickable
/// <summary>
/// Implemented by tappable objects. Besides the click and menu actions, it exposes canMove and
/// canClick, which report whether moving or clicking is allowed.
/// </summary>
public interface iClickable
{
    void OnClick();
    void AnimateClick();
    bool canMove();
    bool canClick();
    void ShowMenu();
}

#endregion

#region Bank Promo
public enum bankPromoIcons
{
    NONE,
    BEST,
    HOT,
    HIT,
    NEW
}
#endregion

#region Transone
/// <summary>
/// Transtate names
/// </summary>
public enum TranStateNums
{
    /// <summary>
    /// Tutorial step ids numbered 0 to 77 in declaration order. The failure, load and wharf members
    /// come after END_TRANING, so they have higher values than it.
    /// </summary>
    NONE,
    HELLO,
    HARVEST_1,
    HARVEST_2,
    HARVEST_3,
    PLANTSEED_1,
    PLANTSEED_2,
    PLANTSEED_3,
    BAKE_1A,
    BAKE_1B,
    BAKE_1C,
    BAKE_2,
    BAKE_3,
    BAKE_4,
    LEVELUP_1,
    MOB_1,
    MOB_2,
    MOB_3,
    MOB_4,
    MOB_5,
    PET_1,
    PET_2,
    PET_3,
    PETBUY_1,
    PETBUY_2,
    PETBUY_3,
    PETBUY_4,
    FEED_1,
    FEED_2,
    FEED_3,
    LEVELUP_2,
    CAR_0,
    CAR_1,
    CAR_2,
    BUILD_1,
    BUILD_2,
    BUILD_3,
    BUILD_4,
    BOOST_1,
    BOOST_2,
    LEVELUP_3,
    MAKEFOOD_1,
    MAKEFOOD_2,
    MAKEFOOD_3,
    HOB_1,
    HOB_2,
    HOB_3,
    HOB_4,
    HOB_5,
    END_FIRST_TRANING,
    HELLO_2,
    WATCH_1,
    WATCH_2,
    TREE_1,
    TREE_2,
    TREE_3,
    TREE_4,
    REPAIR_1,
    REPAIR_2,
    REPAIR_3,
    REPAIR_4,
    HIREJAMES_1,
    HIREJAMES_2,
    HIREJAMES_3,
    HIREJAMES_4,
    HIREJAMES_5,
    HIREJAMES_6,
    TRADESHOP_1,
    TRADESHOP_2,
    TRADESHOP_3,
    END_TRANING,
    HARVEST_FAIL,
    PLANTSEED_FAIL,
    PET_FAIL,
    FEED_FAIL,
    TRANLOAD,
    WHARF_TRAINING,
    WHARF_END,
}
#endregion
