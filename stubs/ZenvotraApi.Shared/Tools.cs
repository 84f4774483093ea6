// Stand-in for the maker's ZenvotraTools library (not served by any registry): the query string
// builder every manager uses and the property copier of the permissions page.
using System.Globalization;
using System.Reflection;
using System.Text;

namespace ZenvotraTools.StringUtilities
{
    public class QueryStringBuilder
    {
        private readonly string _path;
        private readonly StringBuilder _query = new();

        public QueryStringBuilder(string path)
        {
            _path = path;
        }

        public QueryStringBuilder Add(string key, object value)
        {
            string text = value switch
            {
                null => "",
                DateTimeOffset offset => offset.ToString("o", CultureInfo.InvariantCulture),
                DateTime date => date.ToString("o", CultureInfo.InvariantCulture),
                IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
                _ => value.ToString()
            };
            _query.Append(_query.Length == 0 && !_path.Contains('?') ? '?' : '&')
                  .Append(Uri.EscapeDataString(key)).Append('=').Append(Uri.EscapeDataString(text ?? ""));
            return this;
        }

        public override string ToString() => _path + _query;
    }
}

namespace ZenvotraTools
{
    public static class QuickReflection
    {
        /// <summary>Copies every readable and writable public property of source onto target.</summary>
        public static T CopyProps<T>(T source, T target)
        {
            foreach (PropertyInfo property in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                {
                    property.SetValue(target, property.GetValue(source));
                }
            }
            return target;
        }
    }
}
