/*
 * Gives display text for a key from a fixed two-entry table; an unknown key throws
 * KeyNotFoundException.
 */
using System.Collections.Generic;

public static class Localization
{
    static Dictionary<string, string> texts = new Dictionary<string, string>
    {
        { "win", "Well done!" },
        { "lose", "Try again!" }
    };

    public static string getText(string key)
    {
        return texts[key];
    }
}
