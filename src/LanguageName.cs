/// <summary>
/// Language codes stored in GameSave.language.
/// </summary>
public class LanguageName
{
    public const string len = "len";
    public const string lzh_cn = "lzh_cn";
    public const string lzh_tw = "lzh_tw";
}
