/// <summary>
/// BGM is 0; inserting a name renumbers every later sound.
/// </summary>
public enum SoundName
{
    BGM,
    Button,
    Eat, //吃
    Hawkeye, //鹰眼
    RestoreHealth, //恢复
    StartRun //尖叫
}
