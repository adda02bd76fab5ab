/// <summary>
/// 语言枚举对应需要翻译的语言
/// </summary>
public enum LanguageType
{
    /// <summary>
    /// English is 0, the default for an unset language value.
    /// </summary>
    English, //英语
    Chinese, //简体中文
    Italian, //意大利语
    Spanish, //西班牙语
    Turkish, //土耳其语
    Arabic, //阿拉伯语
    India, // 印度语
    Portuguese, //葡萄牙语
    Traditionalchinese, //繁体文
    German, //德语
    French, //法语
    Korean, //韩语
    Japanese, //日本
    Russian	,//俄语
}
