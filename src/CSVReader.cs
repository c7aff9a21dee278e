using System.Collections.Generic;
using System.Text;

public class CSVReader
{
    /// <summary>
    /// 첫 줄을 key 로 하는 행 목록. 따옴표 안의 쉼표/줄바꿈/"" 허용, CRLF 허용, 빈 줄은 건너뜀, 모자란 칸은 빈 문자열
    /// </summary>
    public static List<Dictionary<string, object>> ReadCSV(string text)
    {
        List<List<string>> lines = new List<List<string>>();
        List<string> fields = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        text = text.TrimStart('\uFEFF');
        for (int i = 0; i <= text.Length; ++i)
        {
            char c = i < text.Length ? text[i] : '\n';
            if (quoted && i < text.Length)
            {
                if (c != '"')
                {
                    field.Append(c);
                }
                else if (i + 1 < text.Length && text[i + 1] == '"')
                {
                    field.Append('"');
                    ++i;
                }
                else
                {
                    quoted = false;
                }
            }
            else if (c == '"')
            {
                quoted = true;
            }
            else if (c == ',')
            {
                fields.Add(field.ToString());
                field.Clear();
            }
            else if (c == '\n' || c == '\r')
            {
                fields.Add(field.ToString());
                field.Clear();
                if (fields.Count > 1 || fields[0].Trim().Length > 0)
                {
                    lines.Add(fields);
                }
                fields = new List<string>();
            }
            else
            {
                field.Append(c);
            }
        }

        List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
        for (int r = 1; r < lines.Count; ++r)
        {
            Dictionary<string, object> entry = new Dictionary<string, object>();
            for (int j = 0; j < lines[0].Count; ++j)
            {
                entry[lines[0][j]] = j < lines[r].Count ? lines[r][j] : string.Empty;
            }
            list.Add(entry);
        }
        return list;
    }
}
