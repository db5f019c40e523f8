// Stand-in for NGUI's NGUIText: the shared text settings and the plain text measuring (glyph width from the font size) that labels and callers use.
using System.Text;
using UnityEngine;

public static class NGUIText
{
    public static float fontScale = 1f;
    public static float pixelDensity = 1f;
    public static int rectWidth = 1000000;
    public static int rectHeight = 1000000;
    public static int maxLines = 0;
    public static bool encoding = false;
    public static float spacingX = 0f;
    public static float spacingY = 0f;
    public static int finalSize = 0;
    public static float finalSpacingX = 0f;
    public static float finalLineHeight = 0f;

    /// <summary>
    /// Width of one character: full-width (CJK) characters are finalSize wide, others half that.
    /// </summary>
    private static float GetGlyphWidth(char ch)
    {
        bool fullWidth = (ch >= 0x1100 && ch <= 0x11FF) || (ch >= 0x2E80 && ch <= 0xA4CF) || (ch >= 0xAC00 && ch <= 0xD7A3) || (ch >= 0xF900 && ch <= 0xFAFF) || (ch >= 0xFE30 && ch <= 0xFE4F) || (ch >= 0xFF00 && ch <= 0xFF60) || (ch >= 0xFFE0 && ch <= 0xFFE6);
        float size = finalSize * fontScale;
        return fullWidth ? size : size * 0.5f;
    }

    /// <summary>
    /// Length of the markup symbol starting at index ([rrggbb], [rrggbbaa], [-], [b], [/b], [i],
    /// [u], [s], [c], [sub], [sup], [url=...], [/url] and their closers), or 0 when there is none.
    /// </summary>
    public static int ParseSymbol(string text, int index)
    {
        if (text == null || index >= text.Length || text[index] != '[')
        {
            return 0;
        }
        int close = text.IndexOf(']', index + 1);
        if (close < 0)
        {
            return 0;
        }
        string inner = text.Substring(index + 1, close - index - 1);
        switch (inner)
        {
            case "-":
            case "b":
            case "/b":
            case "i":
            case "/i":
            case "u":
            case "/u":
            case "s":
            case "/s":
            case "c":
            case "/c":
            case "sub":
            case "/sub":
            case "sup":
            case "/sup":
            case "/url":
                return inner.Length + 2;
        }
        if (inner.StartsWith("url="))
        {
            return inner.Length + 2;
        }
        if ((inner.Length == 6 || inner.Length == 8) && IsHex(inner))
        {
            return inner.Length + 2;
        }
        return 0;
    }

    private static bool IsHex(string s)
    {
        for (int i = 0; i < s.Length; i++)
        {
            char c = s[i];
            bool hex = (c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F');
            if (!hex)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Width of one line: each character's width plus finalSpacingX between characters. Markup is
    /// skipped when encoding is on.
    /// </summary>
    private static float LineWidth(string line)
    {
        float x = 0f;
        int count = 0;
        for (int i = 0; i < line.Length;)
        {
            if (encoding)
            {
                int len = ParseSymbol(line, i);
                if (len > 0)
                {
                    i += len;
                    continue;
                }
            }
            x += GetGlyphWidth(line[i]);
            count++;
            i++;
        }
        if (count > 1)
        {
            x += finalSpacingX * (count - 1);
        }
        return x;
    }

    /// <summary>
    /// Size of the text as printed: the widest line by the line count (finalLineHeight apart, the
    /// last one finalSize high). Lines break only at '\n'.
    /// </summary>
    public static Vector2 CalculatePrintedSize(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return Vector2.zero;
        }
        string[] lines = text.Split('\n');
        float maxX = 0f;
        for (int i = 0; i < lines.Length; i++)
        {
            maxX = Mathf.Max(maxX, LineWidth(lines[i]));
        }
        float y = (lines.Length - 1) * finalLineHeight + finalSize * fontScale;
        return new Vector2(maxX, y);
    }

    /// <summary>
    /// Where the printed text ends: x is the width of its last line, y how far below the first
    /// line that last line lies.
    /// </summary>
    public static Vector2 CalculateEndPosition(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return Vector2.zero;
        }
        string[] lines = text.Split('\n');
        string last = lines[lines.Length - 1];
        float x = LineWidth(last);
        if (last.Length > 0)
        {
            x += finalSpacingX;
        }
        return new Vector2(x, (lines.Length - 1) * finalLineHeight);
    }

    /// <summary>
    /// Breaks the text into lines no wider than rectWidth, keeping as many lines as rectHeight and
    /// maxLines allow. Returns false when some text had to be left out.
    /// </summary>
    public static bool WrapText(string text, out string finalText)
    {
        if (string.IsNullOrEmpty(text))
        {
            finalText = string.Empty;
            return true;
        }
        int lineLimit = int.MaxValue;
        float glyphHeight = finalSize * fontScale;
        if (finalLineHeight > 0f && rectHeight < 1000000)
        {
            lineLimit = Mathf.Max(1, Mathf.FloorToInt((rectHeight - glyphHeight) / finalLineHeight) + 1);
        }
        if (maxLines > 0)
        {
            lineLimit = Mathf.Min(lineLimit, maxLines);
        }

        StringBuilder sb = new StringBuilder(text.Length + 8);
        int lineCount = 1;
        float x = 0f;
        bool lineHasGlyph = false;
        for (int i = 0; i < text.Length;)
        {
            char ch = text[i];
            if (ch == '\n')
            {
                if (lineCount >= lineLimit)
                {
                    finalText = sb.ToString();
                    return false;
                }
                sb.Append('\n');
                lineCount++;
                x = 0f;
                lineHasGlyph = false;
                i++;
                continue;
            }
            if (encoding)
            {
                int len = ParseSymbol(text, i);
                if (len > 0)
                {
                    sb.Append(text, i, len);
                    i += len;
                    continue;
                }
            }
            float w = GetGlyphWidth(ch);
            float next = lineHasGlyph ? x + finalSpacingX + w : w;
            if (lineHasGlyph && next > rectWidth)
            {
                if (lineCount >= lineLimit)
                {
                    finalText = sb.ToString();
                    return false;
                }
                sb.Append('\n');
                lineCount++;
                next = w;
            }
            sb.Append(ch);
            x = next;
            lineHasGlyph = true;
            i++;
        }
        finalText = sb.ToString();
        return true;
    }
}
