using System;
using System.Linq;

/// <summary>
/// The words that may not be said in the chat.
/// </summary>
public static class Censure
{
    private static readonly string[] BannedWords =
    {
        "fuck", "shit", "bitch", "asshole", "bastard", "idiot", "moron",
        "сука", "блять", "хуй", "пизд", "мудак", "дебил",
        "傻逼", "操你", "他妈的"
    };

    public static bool IsMatches(string message)
    {
        string text = message.ToLowerInvariant();
        return BannedWords.Any(word => text.Contains(word));
    }
}
