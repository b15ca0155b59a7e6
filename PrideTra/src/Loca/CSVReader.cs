using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace PrideTra.Loca
{
    /// <summary>
    /// Reads a CSV text row by row. A quoted cell may hold commas, line breaks and doubled quotes
    /// (""), which stand for one quote. Line ends may be LF or CRLF; blank lines are skipped.
    /// </summary>
    public class CSVReader
    {
        private readonly string _text;
        private int _position;

        public CSVReader(TextAsset asset)
        {
            _text = asset.text;
        }

        /// <summary>
        /// Returns the cells of the next row, or null at the end of the text.
        /// </summary>
        public List<string> ReadCSV()
        {
            while (_position < _text.Length && (_text[_position] == '\r' || _text[_position] == '\n'))
            {
                _position++;
            }

            if (_position >= _text.Length)
            {
                return null;
            }

            var cells = new List<string>();
            var cell = new StringBuilder();
            var quoted = false;
            while (_position < _text.Length)
            {
                var c = _text[_position++];
                if (c == '\r')
                {
                    continue;
                }

                if (quoted)
                {
                    if (c != '"')
                    {
                        cell.Append(c);
                    }
                    else if (_position < _text.Length && _text[_position] == '"')
                    {
                        cell.Append('"');
                        _position++;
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
                    cells.Add(cell.ToString());
                    cell.Clear();
                }
                else if (c == '\n')
                {
                    break;
                }
                else
                {
                    cell.Append(c);
                }
            }

            cells.Add(cell.ToString());
            return cells;
        }
    }
}
