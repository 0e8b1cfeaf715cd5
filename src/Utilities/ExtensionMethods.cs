/*
 * Small extension helpers for type checks, null-tolerant DbDataReader reads, string and word
 * handling, Base64, claim flattening, file-name display, dd/mm/yyyy to yyyymmdd date conversion
 * and writing Active Directory attributes. Every method works on its argument alone; the only
 * shared state is the _words delegate used by FirstWord and LastWord. StringEqualityComparer gives
 * case-insensitive string comparison with a hash that agrees with it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Dynamic;
using System.Linq;
using System.Security.Claims;
using FrameworkWebApi.Entities;

namespace FrameworkWebApi.Utilities
{
    public static class ExtensionMethods
    {
        public static bool IsPrimitiveType(this Type type)
        {
            // Unwrapping Nullable<T> lets int? or DateTime? count as primitive just like int or
            // DateTime; types such as Guid still return false.
            if (IsNullable(type))
            {
                type = Nullable.GetUnderlyingType(type);
            }

            return type.IsPrimitive || type == typeof(decimal) || type == typeof(string) || type == typeof(DateTime) || type.IsEnum;
        }

        public static bool IsEnumerable(this Type type)
        {
            return typeof(System.Collections.IEnumerable).IsAssignableFrom(type);
        }

        public static bool IsNullable(this Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }

        public static DataTable GetDataTable(this DataSet dataSet, string tableName)
        {
            // A missing table yields a fresh empty DataTable rather than null, so callers can
            // iterate its rows without a check.
            return dataSet.Tables.Contains(tableName) ? dataSet.Tables[tableName] : new DataTable();
        }

        public static string SafeGetString(this DbDataReader reader, int colIndex)
        {
            return !reader.IsDBNull(colIndex) ? reader.GetString(colIndex) : null;
        }

        public static int SafeGetInt32(this DbDataReader reader, int colIndex)
        {
            // A DBNull column reads as 0, so a null and a real zero look the same; use the
            // Nullable variant to tell them apart.
            return !reader.IsDBNull(colIndex) ? reader.GetInt32(colIndex) : 0;
        }

        public static int? SafeGetInt32Nullable(this DbDataReader reader, int colIndex)
        {
            return reader.IsDBNull(colIndex) ? (int?)null : reader.GetInt32(colIndex);
        }

        public static Int64 SafeGetInt64(this DbDataReader reader, int colIndex)
        {
            return !reader.IsDBNull(colIndex) ? reader.GetInt64(colIndex) : 0;
        }

        public static Int64? SafeGetInt64Nullable(this DbDataReader reader, int colIndex)
        {
            return reader.IsDBNull(colIndex) ? (Int64?)null : reader.GetInt64(colIndex);
        }

        public static decimal SafeGetDecimal(this DbDataReader reader, int colIndex)
        {
            return !reader.IsDBNull(colIndex) ? reader.GetDecimal(colIndex) : decimal.Zero;
        }

        public static decimal? SafeGetDecimalNullable(this DbDataReader reader, int colIndex)
        {
            return reader.IsDBNull(colIndex) ? (decimal?)null : reader.GetDecimal(colIndex);
        }

        public static string ToCamelCase(this string str)
        {
            // Only the first character is lowered, e.g. "UserName" becomes "userName" and "URL"
            // becomes "uRL"; an empty string gives an empty string.
            return new string(str.Select((c, i) => i == 0 ? char.ToLower(c) : c).ToArray());
        }

        /// <summary>
        /// Gets the first word of a sentence.
        /// </summary>
        public static string FirstWord(this string str)
        {
            return _words(str, (words) =>
            {
                return words.First();
            });
        }

        /// <summary>
        /// Gets the last word of a sentence.
        /// </summary>
        public static string LastWord(this string str)
        {
            return _words(str, (words) =>
            {
                return words.Last();
            });
        }

        /// <summary>
        /// Joins values by using " | " as the default value separator. Fires a null if there is no values to join.
        /// </summary>
        public static string JoinValues(this IList<string> listOfStr)
        {
            return JoinValues(listOfStr, false);
        }

        public static string JoinValues(this IList<string> listOfStr, bool lowerCase)
        {
            return JoinValues(listOfStr, " | ", lowerCase);
        }

        public static string JoinValues(this IList<string> listOfStr, string separator, bool lowerCase)
        {
            // An empty list gives null rather than an empty string, e.g. [] → null while ["A","B"]
            // → "A | B", or "a | b" with lowerCase.
            if (listOfStr.Count == 0)
            {
                return null;
            }
            else
            {
                var joined = string.Join(separator, listOfStr);
                return lowerCase ? joined.ToLower() : joined;
            }
        }

        public static string Base64Encode(this string plainText)
        {
            // UTF-8 is used both ways, so non-ASCII text such as "é" (two bytes) round-trips
            // through Base64Decode.
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(plainTextBytes);
        }

        public static string Base64Decode(this string base64EncodedData)
        {
            var base64EncodedBytes = Convert.FromBase64String(base64EncodedData);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }

        public static dynamic ToDynamicObject(this IEnumerable<Claim> claims)
        {
            IDictionary<string, object> expando = new ExpandoObject();

            List<string> roles = new List<string>();

            foreach (var claim in claims)
            {
                // For URI-style claim types, the first property value is preferred when present,
                // and otherwise the full type is used; the next line keeps only the text after the
                // last '/', so a type ending in "/role" becomes "role".
                var key = claim.Type.Contains("http") ? claim.Properties.Count > 0 ? claim.Properties.First().Value : claim.Type : claim.Type;

                key = key.Substring(key.LastIndexOf('/') + 1);

                // Role claims are gathered into one list instead of being added as keys, because
                // several roles would otherwise collide on the same key.
                if (key == ClaimTypes.Role.Substring(ClaimTypes.Role.LastIndexOf('/') + 1))
                {
                    roles.Add(claim.Value);
                }
                else
                {
                    if (roles.Count > 0)
                    {
                        // The same list instance is stored, so roles found after this point still
                        // show up under "roles".
                        expando["roles"] = roles;
                    }

                    // IDictionary.Add throws if two non-role claims reduce to the same short key.
                    expando.Add(key, claim.Value);
                }
            }

            // This covers claim sets where every role comes after the last non-role claim, or
            // where there are only roles.
            if (roles.Count > 0)
            {
                expando["roles"] = roles;
            }

            return expando;
        }

        public static string NomeCompleto(this File file)
        {
            return file.Nome + "." + file.Extensao;
        }

        public static string NomeCompletoComTamanho(this File file)
        {
            // Sizes are printed with up to two decimals followed by MB, e.g. Nome "doc", Extensao
            // "pdf", Tamanho 1.234 → "doc.pdf (1.23MB)". A size of zero or less is shown as
            // 0.01MB.
            return file.Nome + "." + file.Extensao + " (" + string.Format("{0:0.##MB}", file.Tamanho > decimal.Zero ? file.Tamanho : 0.01m) + ")";
        }
		
        public static long ToLongDate(this string strDate)
        {
            try
            {
                // The parts are reordered to year, month and day and parsed as one number. Parts
                // are not padded, so the input needs two-digit day and month to produce an
                // eight-digit yyyymmdd value.
                string[] strDateArray = strDate.Split('/');

                string strDay = strDateArray[0];
                string strMonth = strDateArray[1];
                string strYear = strDateArray[2];

                return long.Parse(strYear + strMonth + strDay);
            }
            catch (Exception)
            {
                // Any split, index or parse failure is reported as this single ArgumentException,
                // whatever the underlying cause.
                throw new ArgumentException("The string date should be in the format: dd/mm/yyyy", "strDate");
            }
        }

        public static string ToStringDate(this long longDate)
        {
            try
            {
                string stringDate = longDate.ToString();

                // Fixed offsets assume exactly eight digits in yyyymmdd order; a shorter number
                // makes Substring throw, which the catch turns into an ArgumentException.
                string strDay = stringDate.Substring(6, 2);
                string strMonth = stringDate.Substring(4, 2);
                string strYear = stringDate.Substring(0, 4);

                return strDay + "/" + strMonth + "/" + strYear;
            }
            catch (Exception)
            {
                throw new ArgumentException("The long date should be in the format: yyyymmdd", "longDate");
            }
        }

        public static void SetProperty(this System.DirectoryServices.AccountManagement.UserPrincipal user, string propertyName, object propertyValue)
        {
            // The changes go through the underlying DirectoryEntry, and CommitChanges saves each
            // call on its own, so setting several attributes writes to the directory once per
            // call.
            var dirEntry = (user.GetUnderlyingObject() as System.DirectoryServices.DirectoryEntry);

            // Only attributes already present in the entry's property collection are written; any
            // other name raises the ArgumentException below.
            if (dirEntry.Properties.Contains(propertyName))
            {
                dirEntry.Properties[propertyName].Value = propertyValue;
                dirEntry.CommitChanges();
                return;
            }

            throw new ArgumentException("The property '" + propertyName + "' does not exist at the entry of the active directory.", "propertyValue");
        }

        /// <summary>
        /// Shared by FirstWord and LastWord: null or whitespace-only input returns null. Otherwise
        /// the text is split on single spaces, so "John Smith" gives "John" and "Smith", while
        /// repeated spaces produce empty entries that First or Last may return.
        /// </summary>
        static Func<string, Func<IList<string>, string>, string> _words = (str, func) =>
        {
            if (!string.IsNullOrWhiteSpace(str))
            {
                var words = str.Split(' ');

                if (words != null && words.Count() > 0)
                {
                    return func(words);
                }
            }

            return null;
        };
    }

    public class StringEqualityComparer : IEqualityComparer<string>
    {
        public bool Equals(string x, string y)
        {
            // Both sides are lowered before comparing, so "Admin" equals "ADMIN".
            return x.ToLower() == y.ToLower();
        }

        public int GetHashCode(string obj)
        {
            if (obj == null)
            {
                return 0;
            }
            // The hash is built from the lowered text so that strings equal under Equals get equal
            // hashes; it starts at 19, multiplies by 31 per character and wraps on overflow in the
            // default unchecked context.
            int hash = 19;
            var strLower = obj.ToLower();
            foreach (var chr in strLower)
            {
                hash = hash * 31 + chr.GetHashCode();
            }
            return hash;
        }
    }
}
