/*
 * Converts between bytes and strings, using ASCII unless an encoding is passed. Also defines a
 * StringValue attribute that tags enum members with text, read back through GetString. The prefix
 * and suffix forms decode only the first or last count bytes; counts larger than the array take
 * the whole array.
 */
using System;
using System.Linq;
using System.Text;

namespace FaxJournalReport.Models.Utilities
{
    public static class StringEx
    {
        public static string ToStringEx(this byte[] self, Encoding encode)
        {
            return encode.GetString(self);
        }

        public static string ToStringEx(this byte[] self)
        {
            // ASCII decoding turns each byte above 127 into a question mark.
            return self.ToStringEx(Encoding.ASCII);
        }

        public static string ToStringPrefix(this byte[] self, int count)
        {
            return self.Take(count).ToArray().ToStringEx();
        }

        public static string ToStringSuffix(this byte[] self, int count)
        {
            // Zero or negative counts give an empty string here; ToStringPrefix reaches the same
            // result through Take.
            if (count <= 0)
                return "";

            return self.TakeLast(count).ToArray().ToStringEx();
        }

        public static byte[] ToByteArray(this string self)
        {
            // Each character outside ASCII becomes a single question-mark byte.
            return Encoding.ASCII.GetBytes(self);
        }
    }

    public class StringValue : System.Attribute
    {
        private string _value;

        public StringValue(string value)
        {
            _value = value;
        }

        public string Value
        {
            get { return _value; }
        }
    }

    public static class EnumExtensions
    {
        public static string GetString(this Enum value)
        {
            // Get the type
            Type type = value.GetType();

            // Get fieldinfo for this type
            System.Reflection.FieldInfo fieldInfo = type.GetField(value.ToString());

            // Get the stringvalue attributes
            StringValue[] attribs = fieldInfo.GetCustomAttributes(
                typeof(StringValue), false) as StringValue[];

            // Return the first if there was a match.
            string listValue = null;
            // A member without a StringValue attribute yields null rather than its name.
            if (attribs.Length > 0)
            {
                listValue = attribs[0].Value;
            }
            return listValue;
        }
    }
}
