/// <summary>
/// Constant key strings, each equal to its own constant name. They cover the sound, music and
/// vibration settings, the current language, the last login and offline times, and the game, task
/// and actor JSON data.
/// </summary>
public static class PlayerPrefsKey
{
    /// <summary>
    /// 音效
    /// </summary>
    public const string SoundKey = "SoundKey";

    /// <summary>
    /// 音乐
    /// </summary>
    public const string MusicKey = "MusicKey";

    /// <summary>
    /// 震动
    /// </summary>
    public const string VibrateKey = "VibrateKey";
    
    /// <summary>
    /// 当前语言
    /// </summary>
    public const string NowLanguage = "NowLanguage";
    
    public const string LastLoginTimeKey = "LastLoginTimeKey";
    
    public const string OffLineTimeKey = "OffLineTimeKey";

    public const string GameDataJson = "GameDataJson";
    
    public const string GameTaskJson = "GameTaskJson";
    
    public const string ActorDataJson = "ActorDataJson"; 
}
