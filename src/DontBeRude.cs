/*
 * Censors chat text. The word list is the DontBeRude.txt file shipped inside the program. A word of
 * the text (a run of letters, digits, @ and $) is hidden when it starts with a listed word, read in
 * lower case with look-alike digits and signs as letters, so "Sh1tty" counts as "shitty"; each of
 * its characters becomes a star, and everything else stays as it was.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

public class DontBeRude
{
    private static List<string> s_Words;

    public DontBeRude()
    {
        if (s_Words == null)
        {
            s_Words = LoadWords();
        }
    }

    public void CensorString(ref string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        StringBuilder censored = new StringBuilder(text);
        int start = 0;
        while (start < text.Length)
        {
            if (!IsWordChar(text[start]))
            {
                start++;
                continue;
            }
            int end = start;
            while (end < text.Length && IsWordChar(text[end]))
            {
                end++;
            }
            if (IsRude(Normalize(text.Substring(start, end - start))))
            {
                for (int i = start; i < end; i++)
                {
                    censored[i] = '*';
                }
            }
            start = end;
        }
        text = censored.ToString();
    }

    private static bool IsWordChar(char c)
    {
        return char.IsLetterOrDigit(c) || c == '@' || c == '$';
    }

    private static string Normalize(string word)
    {
        StringBuilder normal = new StringBuilder(word.Length);
        foreach (char c in word.ToLowerInvariant())
        {
            switch (c)
            {
                case '0': normal.Append('o'); break;
                case '1': normal.Append('i'); break;
                case '3': normal.Append('e'); break;
                case '4': normal.Append('a'); break;
                case '5': normal.Append('s'); break;
                case '7': normal.Append('t'); break;
                case '@': normal.Append('a'); break;
                case '$': normal.Append('s'); break;
                default: normal.Append(c); break;
            }
        }
        return normal.ToString();
    }

    private static bool IsRude(string word)
    {
        foreach (string rude in s_Words)
        {
            if (word.StartsWith(rude, System.StringComparison.Ordinal))
            {
                return true;
            }
        }
        return false;
    }

    private static List<string> LoadWords()
    {
        List<string> words = new List<string>();
        using (Stream stream = typeof(DontBeRude).Assembly.GetManifestResourceStream("DontBeRude.txt"))
        using (StreamReader reader = new StreamReader(stream))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                line = line.Trim().ToLowerInvariant();
                if (line.Length > 0 && !line.StartsWith("#"))
                {
                    words.Add(line);
                }
            }
        }
        return words;
    }
}
