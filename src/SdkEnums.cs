using System;
using UnityEngine;
using Random = System.Random;
#region Analytics
namespace Analytics
{
    /// <summary>
    /// Values are fixed explicitly from 0 to 5, so a raw status number casts straight onto these
    /// names.
    /// </summary>
    public enum EventRecordStatus
    {
        /// <summary>    
        /// An unknown error occurred.
        /// </summary>
        Failed = 0,
        /// <summary>    
        /// The event was recorded successfully.
        /// </summary>
        Recorded = 1,
        /// <summary>    
        /// No more unique events are allowed. 300 events are already being logged.
        /// </summary>
        UniqueCountExceeded = 2,
        /// <summary>    
        /// Event not logged - Parameter count cannot exceed 10
        /// </summary>
        ParamsCountExceeded = 3,
        /// <summary>    
        /// Event not logged - Log request count exceeding the limit,
        /// For testing only 30 logs are allowed per user per minute, and 50 per device per day.
        /// </summary>
        LogCountExceeded = 4,
        /// <summary>    
        /// Event will be logged with delay - Event log limit per user has been reached for this minute,
        /// limit is 20 logs per user per minute for testing
        /// </summary>
        LoggingDelayed = 5,
    }
    /// <summary>
    /// None is 0, so default(LogLevel) is None. The "default is All" note below describes a
    /// setting, not this enum's zero value.
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// No logging done for any events.
        /// </summary>
        None,

        /// <summary>
        /// Events will be logged only when they are Session/Animation/Scene events,
        /// which are critical for the overall working of the Flurry Analytics engine.
        /// </summary>
        CriticalOnly,

        /// <summary>
        /// All Debug and general logs will be logged. Although some custom logs will be delayed,
        ///and very high volume of logging will be throttled too, it will be enough for testing.
        /// </summary>
        Debug,
        /// <summary>
        /// Flurry Analytics makes the maximum effort to log all the events when this level is set.
        /// It will log everything including the custom events.
        /// By default logging level is set to All.
        /// </summary>
        All,
    }
    public enum UserGender
    {
        None = 0,
        Male,
        Female
    }
}
#endregion
#region AnimationOrTween
namespace AnimationOrTween
{
    /// <summary>
    /// Casting to int gives -1, 0 or 1, and default(Direction) is Toggle.
    /// </summary>
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    /// <summary>
    /// Uses the same -1 and 1 as Direction for reverse and forward.
    /// </summary>
    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
    }

    public enum Trigger
    {
        OnClick,            // 0
        OnHover,            // 1
        OnPress,            // 2
        OnHoverTrue,        // 3
        OnHoverFalse,       // 4
        OnPressTrue,        // 5
        OnPressFalse,       // 6
        OnActivate,         // 7
        OnActivateTrue,     // 8
        OnActivateFalse,    // 9
        OnDoubleClick,      // 10
        OnSelect,           // 11
        OnSelectTrue,       // 12
        OnSelectFalse,      // 13
    }
}
#endregion
#region ChartboostSDK
namespace ChartboostSDK
{
    /// <summary>
    /// Values start at 1, so default(CBLevelType), which is 0, is not a named value.
    /// </summary>
    public enum CBLevelType
    {
        HIGHEST_LEVEL_REACHED = 1,
        CURRENT_AREA = 2,
        CHARACTER_LEVEL = 3,
        OTHER_SEQUENTIAL = 4,
        OTHER_NONSEQUENTIAL = 5
    }
    public enum CBImpressionError
    {
        Internal,
        InternetUnavailable,
        TooManyConnections,
        WrongOrientation,
        FirstSessionInterstitialsDisabled,
        NetworkFailure,
        NoAdFound,
        /// <summary>
        /// Set to 8, so 7 has no name. NoAdFound is 6 and the entries after this one run from 9 to
        /// 18.
        /// </summary>
        ImpressionAlreadyVisible = 8,
        NoHostActivity,
        UserCancellation,
        InvalidLocation,
        VideoUnAvailable,
        VideoIdMissing,
        ErrorPlayingVideo,
        InvalidResponse,
        AssetsDownloadFailure,
        ErrorCreatingView,
        ErrorDisplayingView
    };
    public enum CBStatusBarBehavior
    {
        Ignore,
        RespectButtons,
        Respect
    };
}
#endregion
#region NativeDialogModes
namespace NativeDialogModes
{
    public enum eModes
    {
        WEBVIEW_DIALOG_MODE,
        FAST_APP_SWITCH_SHARE_DIALOG
    };
}
#endregion
